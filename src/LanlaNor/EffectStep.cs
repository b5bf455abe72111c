namespace LanlaNor
{
	/// <summary>
	/// One key of an effect (glow, flame, explosion ...). parent is the EffectObject holding it.
	/// </summary>
	public class EffectStep : BaseStep
	{
		public EffectStep()
		{
		}

		public EffectStep(EffectObject effectObject, int timeScaleReading)
			: base(timeScaleReading)
		{
			this.parent = effectObject;
		}

		public EffectObject EffectObject
		{
			get { return (EffectObject)this.parent; }
		}

		/// <summary>
		/// Brings the effect to the given time, between this key and nextStep (null after the
		/// last key). The base does nothing; every effect step computes its own values.
		/// </summary>
		public virtual void Update(float timeScaleReading, EffectStep nextStep)
		{
		}

		/// <summary>
		/// The fraction (0..1, softened by this key's soft settings) of the way from this key to
		/// nextStep; 0 without a next key.
		/// </summary>
		public float GetElapseRate(float timeScaleReading, EffectStep nextStep)
		{
			if (nextStep == null || nextStep.timeScaleReading == this.timeScaleReading)
			{
				return 0f;
			}
			float rate = (timeScaleReading - this.timeScaleReading) / (nextStep.timeScaleReading - this.timeScaleReading);
			rate = System.Math.Max(0f, System.Math.Min(1f, rate));

			return My3DUtil.GetSoftedElapseTime(rate, this);
		}

		public override BasicStep Clone()
		{
			return base.Clone(new EffectStep());
		}

		public override BasicStep Clone(int timeScaleReading)
		{
			BasicStep copy = this.Clone();
			copy.timeScaleReading = timeScaleReading;
			return copy;
		}

		public override BasicStep Clone(BaseStepContainer parent)
		{
			BasicStep copy = this.Clone();
			copy.parent = parent;
			return copy;
		}
	}
}
