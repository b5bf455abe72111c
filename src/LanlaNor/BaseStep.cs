namespace LanlaNor
{
	/// <summary>
	/// This defines a basic action step
	/// </summary>
	
	public class BaseStep : BasicStep
	{
        public bool smothStart = true; ///< should i smoth the start
        public bool smothFinish = true; ///< should i smoth the finish

        public bool softingStart = false; ///< should it soft the start
        public bool softingFinish = false; ///< should it socft the finish

        /// <summary>
        /// These start from the shared defaults below; the constructors set them again.
        /// </summary>
        public float softTf = Tf;
        public float softTfm = Tfm;
        public float softTr = Tr;
        public float softTrm = Trm;

        public const float Tf = 0.47f;
        public const float Tfm = 0.44f;
        public const float Tr = 0.47f;
        public const float Trm = 0.44f;

        /// <summary>
        /// constructor
        /// </summary>
		public BaseStep()
		{
            softTf = Tf;
            softTfm = Tfm;
            softTr = Tr;
            softTrm = Trm;
		}

        /// <summary>
        /// constructor
        /// </summary>
        public BaseStep(int timeScaleReading)
        {
            softTf = Tf;
            softTfm = Tfm;
            softTr = Tr;
            softTrm = Trm;

            this.timeScaleReading = timeScaleReading;
        }

        /// <summary>
        /// clone it
        /// </summary>
        /// <returns></returns>
        protected BaseStep Clone(BaseStep step)
        {
            // Fills the given step with this step's settings and returns it, for use by derived
            // clones.
            step.parent = this.parent;
            step.timeScaleReading = this.timeScaleReading;
            step.softingStart = this.softingStart;
            step.softingFinish = this.softingFinish;
            step.smothStart = this.smothStart;
            step.smothFinish = this.smothFinish;

            // The per-step soft values are copied as they are, not reset to the defaults.
            step.softTf = this.softTf;
            step.softTfm = this.softTfm;
            step.softTr = this.softTr;
            step.softTrm = this.softTrm;

            return step;
        }
    }
}
