using SlimDX;

namespace LanlaNor
{
	/// <summary>
	/// One key of one frame in a bone action: the frame's settings at this time and the
	/// constraints (pin, nail, focus, attachment) that hold from this key on.
	/// </summary>
	public class FrameActionStep : BaseStep
	{
		/// <summary>
		/// The frame is attached to another character's frame (or to a curve character) with
		/// attachingMatrix as its offset in that frame.
		/// </summary>
		public class AttachingInfo
		{
			public FrameDerived attachingFrame;
			public CurveCharacter attachingCurveCharacter;
			public float attachingCurvePos;
			public ReferenceMatrix attachingMatrix = new ReferenceMatrix(Matrix.Identity);

			public AttachingInfo Clone()
			{
				AttachingInfo info = new AttachingInfo();
				info.attachingFrame = this.attachingFrame;
				info.attachingCurveCharacter = this.attachingCurveCharacter;
				info.attachingCurvePos = this.attachingCurvePos;
				info.attachingMatrix = this.attachingMatrix != null ? new ReferenceMatrix(this.attachingMatrix.matrix) : null;
				return info;
			}
		}

		public BoneActionSettings boneActionSettings = new BoneActionSettings();
		/// <summary>
		/// The frame's combined matrix relative to the character's base, kept for pinned keys.
		/// </summary>
		public ReferenceMatrix combinedToBaseMatrix;
		public bool isPinned;
		public bool isNailed;
		public FrameDerived focusingFrame;
		public AttachingInfo attachingInfo;
		/// <summary>
		/// Axis the frame's turn is limited to (null: free), and the frame pairs of the
		/// constraint written as text ("" for none).
		/// </summary>
		public ReferenceVector3 constraintAxis;
		public string framePairsString = string.Empty;

		public FrameActionStep()
		{
		}

		public FrameActionStep(int timeScaleReading)
			: base(timeScaleReading)
		{
		}

		public FrameAction FrameAction
		{
			get { return (FrameAction)this.parent; }
		}

		public override BasicStep Clone()
		{
			FrameActionStep step = (FrameActionStep)base.Clone(new FrameActionStep());
			step.boneActionSettings = this.boneActionSettings != null ? this.boneActionSettings.Clone() : null;
			step.combinedToBaseMatrix = this.combinedToBaseMatrix != null ? new ReferenceMatrix(this.combinedToBaseMatrix.matrix) : null;
			step.isPinned = this.isPinned;
			step.isNailed = this.isNailed;
			step.focusingFrame = this.focusingFrame;
			step.attachingInfo = this.attachingInfo != null ? this.attachingInfo.Clone() : null;
			step.constraintAxis = this.constraintAxis != null ? new ReferenceVector3(this.constraintAxis.v) : null;
			step.framePairsString = this.framePairsString;

			return step;
		}
	}
}
