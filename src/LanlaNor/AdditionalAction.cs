/*
 * Finds which timed step applies at a given time-scale reading, and the steps on either side of
 * it. Steps sit in the inherited list, which SetStep and DeleteStep keep sorted ascending by
 * reading, and each lookup scans that list in order. The three-step lookup builds on the two-step
 * one, which builds on GetCurrentStep, so all of them agree on the current step.
 */
using System.Windows.Forms;

namespace LanlaNor
{
	/// <summary>
	/// This defines an action step container
	/// this is used to define the steps
	/// </summary>
	public class AdditionalAction : BaseStepContainer
	{
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="action"></param>
		public AdditionalAction(BoneAction action)
		{
            // SortStepsByTime also asks this bone action to re-sort its times.
            boneAction = action;
		}

        /// <summary>
        /// clone
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public virtual AdditionalAction Clone(BoneAction action)
        {
            AdditionalAction clone = new AdditionalAction(action);
            clone.canMoveFirstStep = this.canMoveFirstStep;

            // Each clone gets the new container as its parent and keeps the same list order, so
            // the copy needs no re-sort.
            foreach (BaseStep step in this.steps)
            {
                clone.steps.Add(step.Clone(clone));
            }

            return clone;
        }

        /// <summary>
        /// return the current step if any
        /// </summary>
        /// <param name="timeScaleReading"></param>
        /// <param name="currentStep"></param>
        public virtual void GetCurrentStep(float timeScaleReading, out BaseStep currentStep,out int currentStepSquenceNo)
        {
            // These stay null and -1 when no step starts at or before the reading, and also when
            // the list is empty.
            currentStep = null;
            currentStepSquenceNo = -1;

            for (int loop = 0; loop < steps.Count; loop++)
            {
                BaseStep step = (BaseStep)steps[loop];

                // The list is ascending, so the first later step ends the scan. With readings 0,
                // 10 and 20, a reading of 15 stops at index 2 and returns index 1.
                if(step.timeScaleReading > timeScaleReading)
                {
                    break;
                }

                currentStepSquenceNo = loop;
                currentStep = step;
            }
        }

        /// <summary>
        /// return the current step if any
        /// </summary>
        /// <param name="timeScaleReading"></param>
        /// <param name="currentStep"></param>
        public virtual void GetCurrentAndNextSteps(float timeScaleReading, out BaseStep currentStep, out int currentStepSquenceNo, out BaseStep nextStep, out int nextStepSquenceNo)
        {
            currentStep = null;
            currentStepSquenceNo = -1;
            nextStep = null;
            nextStepSquenceNo = -1;

            GetCurrentStep(timeScaleReading, out currentStep, out currentStepSquenceNo);

            // With readings 0, 10 and 20, a reading of 25 makes index 2 current, so the next step
            // stays null and -1.
            if (currentStep != null && currentStepSquenceNo < steps.Count - 1)
            {
                nextStepSquenceNo = currentStepSquenceNo + 1;
                nextStep = (BaseStep)steps[nextStepSquenceNo];
            }
        }

        /// <summary>
        /// return the current step if any
        /// </summary>
        /// <param name="timeScaleReading"></param>
        /// <param name="currentStep"></param>
        public virtual void GetPrevAndCurrentAndNextSteps(float timeScaleReading, out BaseStep prevStep, out int prevStepSquenceNo, out BaseStep currentStep, out int currentStepSquenceNo, out BaseStep nextStep, out int nextStepSquenceNo)
        {
            prevStep = null;
            prevStepSquenceNo = -1;
            currentStep = null;
            currentStepSquenceNo = -1;
            nextStep = null;
            nextStepSquenceNo = -1;

            GetCurrentAndNextSteps(timeScaleReading, out currentStep, out currentStepSquenceNo, out nextStep, out nextStepSquenceNo);

            // A reading of 5 makes index 0 current, so there is no previous step.
            if (currentStep != null && currentStepSquenceNo > 0 )
            {
                prevStepSquenceNo = currentStepSquenceNo - 1;
                prevStep = (BaseStep)steps[prevStepSquenceNo];
            }
        }

    }
}
