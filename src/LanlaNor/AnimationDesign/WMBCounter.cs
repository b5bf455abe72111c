using System;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Mouse wheel acceleration: each wheel step (Add) that follows the previous one quickly and
    /// in the same direction makes the step larger (1, 2, 3, ...); a pause, a change of direction
    /// or Reset starts again at 1. lastSegIncTarget is left to the caller, which resets the
    /// counter when the value being stepped changes.
    /// </summary>
    public class WMBCounter
    {
        /// <summary>
        /// Steps further apart than this (milliseconds) start again at 1.
        /// </summary>
        private const double accelerationInterval = 250;

        public int lastSegIncTarget;

        private int count;
        private int lastDirection;
        private DateTime lastStepTime = DateTime.MinValue;

        /// <summary>
        /// Counts one wheel step; direction is 1 for up and -1 for down.
        /// </summary>
        public void Add(int direction)
        {
            DateTime now = DateTime.Now;
            if (direction == this.lastDirection && (now - this.lastStepTime).TotalMilliseconds <= accelerationInterval)
            {
                this.count++;
            }
            else
            {
                this.count = 1;
            }
            this.lastDirection = direction;
            this.lastStepTime = now;
        }

        /// <summary>
        /// The size of the current wheel step: the number of quick steps in a row, at least 1.
        /// </summary>
        public int increment
        {
            get { return Math.Max(1, this.count); }
        }

        public void Reset()
        {
            this.count = 0;
            this.lastDirection = 0;
            this.lastStepTime = DateTime.MinValue;
        }
    }
}
