using System.Collections;

namespace LanlaNor
{
	/// <summary>
	/// This defines a basic action step
	/// </summary>
	
	public class BasicStep
	{
		public BaseStepContainer parent;
        public int timeScaleReading;

        /// <summary>
        /// constructor
        /// </summary>
        public BasicStep() { }

        /// <summary>
        /// constructor
        /// </summary>
        public BasicStep(int timeScaleReading) :
            this()
        {
            this.timeScaleReading = timeScaleReading;
        }

        #region helpers
        /// <summary>
        /// add me
        /// </summary>
        public void Add()
        {
            // Throws if parent is null; the step must be attached to a container first.
            parent.SetStep(this);
        }

        /// <summary>
        /// move me to a new time
        /// </summary>
        /// <param name="oldTimeScaleReading"></param>
        public void Move(int oldTimeScaleReading)
        {
            // The old time is passed on, but MoveStep does not use it; the step is deleted and a
            // clone is added at its current time.
            parent.MoveStep(this, oldTimeScaleReading);
        }

        /// <summary>
        /// delete me
        /// </summary>
        public void Delete()
        {
            parent.DeleteStep(this);
        }
        #endregion

        /// <summary>
        /// clome it
        /// </summary>
        /// <returns></returns>
        public virtual BasicStep Clone()
        {
            // Returns a new step with this step's time and no parent; nothing else is copied here.
            return new BasicStep(this.timeScaleReading);
        }

        /// <summary>
        /// clome it
        /// </summary>
        /// <returns></returns>
        public virtual BasicStep Clone(int timeScaleReading)
        {
            BasicStep clone = this.Clone();
            // Only the time is set; other settings are whatever the virtual Clone copies.
            clone.timeScaleReading = timeScaleReading;

            return clone;
        }

        /// <summary>
        /// clome it
        /// </summary>
        /// <returns></returns>
        public virtual BasicStep Clone(BaseStepContainer parent)
        {
            BasicStep clone = this.Clone();
            // The clone is given the new parent but is not added to its steps list here.
            clone.parent = parent;

            return clone;
        }

        #region Nested type: StepSortClass
        /// <summary>
        /// sort the steps
        /// </summary>
        public class StepSortClass : IComparer
        {
            #region IComparer Members

            public int Compare(object left, object right)
            {
                // A null entry compares equal to anything, so nulls are not moved to either end.
                if (left == null || right == null)
                {
                    return 0;
                }

                BasicStep baseLeft = (BasicStep)left;
                BasicStep baseRight = (BasicStep)right;

                if (baseLeft.timeScaleReading == baseRight.timeScaleReading)
                {
                    return 0;
                }
                else if (baseLeft.timeScaleReading < baseRight.timeScaleReading)
                {
                    return -1;
                }

                // Orders steps by increasing time.
                return 1;
            }
            #endregion
        }
        #endregion
	}
}
