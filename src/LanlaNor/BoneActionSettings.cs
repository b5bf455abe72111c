using SlimDX;

namespace LanlaNor
{
	/// <summary>
	/// How one frame moves toward its key: the target local matrix and scale, the action style
	/// and the swing and spin settings used by the frame update.
	/// </summary>
	public class BoneActionSettings
	{
		public enum BoneActionStyle
		{
			Rotate,
			RotateSpin,
			Swing,
			FreeSwing,
			IK
		}

		public BoneActionStyle style = BoneActionStyle.Rotate;
		/// <summary>
		/// The frame's local matrix (TransformMatrixPrev) at this key.
		/// </summary>
		public Matrix matrix = Matrix.Identity;
		public Vector3 vScale = new Vector3(1f, 1f, 1f);
		/// <summary>
		/// Seconds (in time scale units) the move toward this key lasts.
		/// </summary>
		public float lastingTime = 1f;
		/// <summary>
		/// The swing axis in the parent's space, and the one of the next key when the swing must
		/// end on it (null otherwise).
		/// </summary>
		public Vector3 vSwing = new Vector3(0f, 1f, 0f);
		public ReferenceVector3 vSwingNextStep;
		public float swingSpeed;
		public float spinSpeed;
		public bool isSwingToSuitNextKey = true;
		public bool isSpinToSuitNextKey = true;
		/// <summary>
		/// Largest angle, in degrees, the bone may turn away from its parent; 0 means no limit.
		/// </summary>
		public int parentBoundaryAngle;
		public bool oppositeParentBoundary;

		public BoneActionSettings()
		{
		}

		public BoneActionSettings Clone()
		{
			BoneActionSettings settings = (BoneActionSettings)this.MemberwiseClone();
			if (this.vSwingNextStep != null)
			{
				settings.vSwingNextStep = new ReferenceVector3(this.vSwingNextStep.v);
			}

			return settings;
		}
	}
}
