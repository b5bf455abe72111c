using SlimDX;

namespace LanlaNor
{
	/// <summary>
	/// A position key of a bone action: where the character stands (baseMatrixStatic) at this
	/// time, how it moves on to the next key (style, speeds, gravity) and what it is attached or
	/// bound to from here on.
	/// </summary>
	public class BoneActionStep : BaseStep
	{
		public enum Style
		{
			undefined,
			STANDING,
			SUPPORT,
			INDEPENDENT,
			INDEPENDENT_FREE_FLY,
			INDEPENDENT_HIBERNATION,
			free,
			constraint,
			reset,
			Motion,
			MotionForInSplittedAction,
			linearMove,
			linearMoving,
			ArcTurn,
			Stride,
			Transition,
			CheckPoint,
			Takeoff,
			inAir,
			flying,
			FreeFall,
			Land,
			End,
			pivotBind,
			stickToGround,
			stickToSurface,
			surface
		}

		public Style style = Style.undefined;
		public bool visible = true;

		/// <summary>
		/// The placement at this key, and the copy taken when an animation starts, from which
		/// the placement is rebuilt (PositionAction.RestoreStepStaticBaseMatrixFromFixed).
		/// </summary>
		public Matrix baseMatrixStatic = Matrix.Identity;
		public Matrix baseMatrixStaticFixed = Matrix.Identity;
		public Vector3 speedH;
		public Vector3 speedHStaticFixed;
		public Vector3 speedV;
		public float gravity;
		public float tweeningPos;

		/// <summary>
		/// Attachment: the frame (of another character) the character hangs on, and its
		/// combined matrix at this key.
		/// </summary>
		public FrameDerived frameAttachTo;
		public ReferenceMatrix attachFrameCombinedMatrix;
		public ReferenceMatrix attachFrameCombinedMatrixStaticFixed;
		public FrameDerived[] attachingToCurveFrames;
		public ReferenceMatrix attachFrameCombinedToBaseMatrix;
		public string attachCharacterName;
		public string attachFrameName;
		public string stringConstraintStartFrameName;
		public string stringConstraintEndFrameName;

		/// <summary>
		/// Attachment to a curve character: where on the curve (0..1) and how strongly.
		/// </summary>
		public float curveAttachingPos;
		public float curveAttachingWeight = 1f;
		public float curveAttachingPosLeadFrameCurrentStep;
		public float curveAttachingPosLeadFramePrevStep;

		public bool canInheritParentScale = true;
		public bool canChangeStepInAir;
		public bool canBindToGroundNormal;
		/// <summary>
		/// The character's step level scale when the key was made.
		/// </summary>
		public float bodyScale = 1f;
		public float baseMatrixHeightSave;

		/// <summary>
		/// Mesh explosion from this key on.
		/// </summary>
		public float explosionSize;
		public float explosionGravity;
		public bool isSwirling;
		public FrameDerived[] stringConstraintFrames;

		/// <summary>
		/// Up to three frames bound to the ground from this key; bindingChanged tells whether
		/// they differ from the previous key's (set when the steps are sorted).
		/// </summary>
		public FrameDerived firstBindingStartFrame;
		public FrameDerived secondBindingStartFrame;
		public FrameDerived thirdBindingStartFrame;
		public bool bindingChanged = true;

		public BoneActionStep()
		{
		}

		public BoneActionStep(int timeScaleReading)
			: base(timeScaleReading)
		{
		}

		public Matrix BaseMatrixStatic
		{
			get { return this.baseMatrixStatic; }
			set { this.baseMatrixStatic = value; }
		}

		/// <summary>
		/// The translation of the placement.
		/// </summary>
		public Vector3 Position
		{
			get { return new Vector3(this.baseMatrixStatic.M41, this.baseMatrixStatic.M42, this.baseMatrixStatic.M43); }
			set
			{
				this.baseMatrixStatic.M41 = value.X;
				this.baseMatrixStatic.M42 = value.Y;
				this.baseMatrixStatic.M43 = value.Z;
			}
		}

		/// <summary>
		/// The translation of the fixed copy of the placement.
		/// </summary>
		public Vector3 PositionStatic
		{
			get { return new Vector3(this.baseMatrixStaticFixed.M41, this.baseMatrixStaticFixed.M42, this.baseMatrixStaticFixed.M43); }
			set
			{
				this.baseMatrixStaticFixed.M41 = value.X;
				this.baseMatrixStaticFixed.M42 = value.Y;
				this.baseMatrixStaticFixed.M43 = value.Z;
			}
		}

		public override BasicStep Clone()
		{
			BoneActionStep step = (BoneActionStep)base.Clone(new BoneActionStep());
			step.style = this.style;
			step.visible = this.visible;
			step.baseMatrixStatic = this.baseMatrixStatic;
			step.baseMatrixStaticFixed = this.baseMatrixStaticFixed;
			step.speedH = this.speedH;
			step.speedHStaticFixed = this.speedHStaticFixed;
			step.speedV = this.speedV;
			step.gravity = this.gravity;
			step.tweeningPos = this.tweeningPos;
			step.frameAttachTo = this.frameAttachTo;
			step.attachFrameCombinedMatrix = this.attachFrameCombinedMatrix != null ? new ReferenceMatrix(this.attachFrameCombinedMatrix.matrix) : null;
			step.attachFrameCombinedMatrixStaticFixed = this.attachFrameCombinedMatrixStaticFixed != null ? new ReferenceMatrix(this.attachFrameCombinedMatrixStaticFixed.matrix) : null;
			step.attachingToCurveFrames = this.attachingToCurveFrames != null ? (FrameDerived[])this.attachingToCurveFrames.Clone() : null;
			step.stringConstraintFrames = this.stringConstraintFrames != null ? (FrameDerived[])this.stringConstraintFrames.Clone() : null;
			step.firstBindingStartFrame = this.firstBindingStartFrame;
			step.secondBindingStartFrame = this.secondBindingStartFrame;
			step.thirdBindingStartFrame = this.thirdBindingStartFrame;
			step.bindingChanged = this.bindingChanged;
			step.attachFrameCombinedToBaseMatrix = this.attachFrameCombinedToBaseMatrix != null ? new ReferenceMatrix(this.attachFrameCombinedToBaseMatrix.matrix) : null;
			step.attachCharacterName = this.attachCharacterName;
			step.attachFrameName = this.attachFrameName;
			step.stringConstraintStartFrameName = this.stringConstraintStartFrameName;
			step.stringConstraintEndFrameName = this.stringConstraintEndFrameName;
			step.curveAttachingPos = this.curveAttachingPos;
			step.curveAttachingWeight = this.curveAttachingWeight;
			step.curveAttachingPosLeadFrameCurrentStep = this.curveAttachingPosLeadFrameCurrentStep;
			step.curveAttachingPosLeadFramePrevStep = this.curveAttachingPosLeadFramePrevStep;
			step.canInheritParentScale = this.canInheritParentScale;
			step.canChangeStepInAir = this.canChangeStepInAir;
			step.canBindToGroundNormal = this.canBindToGroundNormal;
			step.bodyScale = this.bodyScale;
			step.baseMatrixHeightSave = this.baseMatrixHeightSave;
			step.explosionSize = this.explosionSize;
			step.explosionGravity = this.explosionGravity;
			step.isSwirling = this.isSwirling;

			return step;
		}
	}
}
