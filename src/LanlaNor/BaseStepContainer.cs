using System;
using System.Collections;

namespace LanlaNor
{
	/// <summary>
	/// This defines a basic action step collection
	/// </summary>
	
	public class BaseStepContainer
	{
        public ArrayList steps = new ArrayList();
        public BoneAction boneAction;
        public bool canMoveFirstStep;

        /// <summary>
        /// constructor
        /// </summary>
        public BaseStepContainer(){;}

        /// <summary>
        /// get the step with the matching time key
        /// </summary>
        /// <param name="timeScaleReading"></param>
        /// <returns></returns>
        protected int ContainsStep(int timeScaleReading)
        {
            int contains = -1;

            for (int loop = 0; loop < this.steps.Count; loop++)
            {
                BaseStep baseStep = (BaseStep)steps[loop];
                if (baseStep.timeScaleReading == timeScaleReading)
                {
                    contains = loop;
                    break;
                }
            }

            return contains;
        }

        /// <summary>
        /// sort it all into order, including the frames
        /// </summary>
        public virtual void SortStepsByTime()
        {
            // Sorting keeps time order, which the step lookups depend on; equal times compare as 0
            // and keep no set order.
            steps.Sort(new BasicStep.StepSortClass());

            if (boneAction != null)
            {
                boneAction.SortTime();
            }
        }

        /// <summary>
        /// set a step, replaces if required
        /// </summary>
        /// <param name="step"></param>
        /// <returns></returns>
        public virtual void SetStep(BasicStep step)
        {
            // Every step with the same time is overwritten, so duplicate times all become the new
            // step.
            bool replaced = false;

            for (int loop = 0; loop < this.steps.Count; loop++)
            {
                BaseStep baseStep = (BaseStep)steps[loop];
                if (baseStep.timeScaleReading == step.timeScaleReading)
                {
                    steps[loop] = step;
                    replaced = true;
                }
            }

            if (!replaced)
            {
                // New times are appended and then put in place by the sort below.
                steps.Add(step);
            }

            SortStepsByTime();
        }

        /// <summary>
        /// move a step to a new time
        /// </summary>
        /// <param name="step"></param>
        public virtual void MoveStep(BasicStep step, int oldTimeScaleReading)
        {
            // The step must belong to this container, since Delete goes through its parent.
            step.Delete();

            // The clone gets a new object; callers holding the old reference keep the deleted
            // step.
            step = step.Clone();

            // Add goes through the parent of the clone, so the clone needs a parent set.
            step.Add();
        }

        /// <summary>
        /// delete a step, this actually removes it
        /// </summary>
        /// <param name="step"></param>
        public virtual void DeleteStep(BasicStep step)
        {
            // Removes by reference; a step not in the list leaves it unchanged.
            steps.Remove(step);
            SortStepsByTime();
        }

	}
}
