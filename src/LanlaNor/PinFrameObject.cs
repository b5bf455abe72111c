using System.Collections;

namespace LanlaNor
{
	/// <summary>
	/// The pin steps of a bone action, in time order; built by BoneAction.GeneratePinFrameInfos.
	/// </summary>
	public class PinFrameObject : BaseStepContainer
	{
		public PinFrameObject(BoneAction boneAction)
		{
			this.boneAction = boneAction;
		}

		public override void SortStepsByTime()
		{
			this.steps.Sort(new BasicStep.StepSortClass());
		}

		/// <summary>
		/// current is the last pin at or before the time; prev and next are its neighbours.
		/// </summary>
		public void GetPrevAndCurrentAndNextStep(int timeScaleReading, out PinFrameStep prevStep, out int prevStepIndex,
			out PinFrameStep currentStep, out int currentStepIndex, out PinFrameStep nextStep, out int nextStepIndex)
		{
			prevStep = null;
			prevStepIndex = -1;
			currentStep = null;
			currentStepIndex = -1;
			nextStep = null;
			nextStepIndex = -1;

			for (int i = 0; i < this.steps.Count; i++)
			{
				PinFrameStep step = (PinFrameStep)this.steps[i];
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
					prevStep = (PinFrameStep)this.steps[prevStepIndex];
				}
				if (currentStepIndex < this.steps.Count - 1)
				{
					nextStepIndex = currentStepIndex + 1;
					nextStep = (PinFrameStep)this.steps[nextStepIndex];
				}
			}
		}

		/// <summary>
		/// Copy for another action. The pins keep pointing at the source keys until the pin
		/// infos are generated again for the new action.
		/// </summary>
		public PinFrameObject Clone(BoneAction boneAction)
		{
			PinFrameObject clone = new PinFrameObject(boneAction);
			clone.canMoveFirstStep = this.canMoveFirstStep;
			foreach (PinFrameStep step in this.steps)
			{
				clone.steps.Add(step.Clone(clone));
			}

			return clone;
		}
	}
}
