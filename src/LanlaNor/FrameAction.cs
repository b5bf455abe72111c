using SlimDX;

namespace LanlaNor
{
	/// <summary>
	/// The keys (FrameActionStep) of one frame in a bone action, kept in time order.
	/// </summary>
	public class FrameAction : BaseStepContainer
	{
		public FrameDerived frame;
		/// <summary>
		/// Name of the frame; kept so a clone made for another character can find its frame.
		/// </summary>
		public string frameName;
		/// <summary>
		/// True when the first and the last key hold the same matrix and scale, so a looping
		/// action needs no blend back to its start.
		/// </summary>
		public bool isStartAndEndMatrixTheSame;

		public FrameAction(BoneAction boneAction, FrameDerived frame)
		{
			this.boneAction = boneAction;
			this.frame = frame;
			this.frameName = frame != null ? frame.Name : null;
		}

		public BoneAction action
		{
			get { return this.boneAction; }
		}

		public override void SortStepsByTime()
		{
			base.SortStepsByTime();
			this.CheckStartAndEndMatrix();
		}

		/// <summary>
		/// Compares the settings of the first and the last key.
		/// </summary>
		public void CheckStartAndEndMatrix()
		{
			this.isStartAndEndMatrixTheSame = false;
			if (this.steps.Count > 1)
			{
				BoneActionSettings first = ((FrameActionStep)this.steps[0]).boneActionSettings;
				BoneActionSettings last = ((FrameActionStep)this.steps[this.steps.Count - 1]).boneActionSettings;
				this.isStartAndEndMatrixTheSame = first != null && last != null && first.matrix == last.matrix && first.vScale == last.vScale;
			}
		}

		/// <summary>
		/// current is the last key at or before the time; prev and next are its neighbours. All
		/// are null (index -1) before the first key.
		/// </summary>
		public void GetPrevAndCurrentAndNextSteps(float timeScaleReading, out FrameActionStep prevStep, out int prevStepIndex,
			out FrameActionStep currentStep, out int currentStepIndex, out FrameActionStep nextStep, out int nextStepIndex)
		{
			prevStep = null;
			prevStepIndex = -1;
			currentStep = null;
			currentStepIndex = -1;
			nextStep = null;
			nextStepIndex = -1;

			for (int i = 0; i < this.steps.Count; i++)
			{
				FrameActionStep step = (FrameActionStep)this.steps[i];
				if (step.timeScaleReading > timeScaleReading)
				{
					break;
				}
				currentStep = step;
				currentStepIndex = i;
			}

			if (currentStep != null)
			{
				if (currentStepIndex > 0)
				{
					prevStepIndex = currentStepIndex - 1;
					prevStep = (FrameActionStep)this.steps[prevStepIndex];
				}
				if (currentStepIndex < this.steps.Count - 1)
				{
					nextStepIndex = currentStepIndex + 1;
					nextStep = (FrameActionStep)this.steps[nextStepIndex];
				}
			}
		}

		/// <summary>
		/// Copy for another action, bound to the given frame.
		/// </summary>
		public FrameAction Clone(BoneAction boneAction, FrameDerived frame)
		{
			FrameAction clone = new FrameAction(boneAction, frame);
			clone.canMoveFirstStep = this.canMoveFirstStep;
			clone.isStartAndEndMatrixTheSame = this.isStartAndEndMatrixTheSame;
			foreach (FrameActionStep step in this.steps)
			{
				clone.steps.Add(step.Clone(clone));
			}

			return clone;
		}

		/// <summary>
		/// Copy for another action; the frame is looked up by name on that action's character,
		/// and keeps this frame when the character has none of that name.
		/// </summary>
		public FrameAction Clone(BoneAction boneAction, string frameName)
		{
			FrameDerived targetFrame = null;
			if (boneAction != null && boneAction.character != null && frameName != null)
			{
				targetFrame = boneAction.character.GetFrame(frameName);
			}
			FrameAction clone = this.Clone(boneAction, targetFrame ?? this.frame);
			clone.frameName = frameName;

			return clone;
		}

		public FrameAction Clone()
		{
			return this.Clone(this.boneAction, this.frame);
		}
	}
}
