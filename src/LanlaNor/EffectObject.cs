namespace LanlaNor
{
	/// <summary>
	/// The effect keys of a bone action. Update finds the key in force at the given time and
	/// lets it compute the effect; Render draws what the current key left.
	/// </summary>
	public class EffectObject : BaseStepContainer
	{
		/// <summary>
		/// The key found by the last Update (null before the first key).
		/// </summary>
		public EffectStep currentStepSave;
		public float currentStepSaveTime;

		public EffectObject(BoneAction boneAction)
		{
			this.boneAction = boneAction;
		}

		/// <summary>
		/// current is the last key at or before the time; prev and next are its neighbours.
		/// </summary>
		public void GetPrevAndCurrentAndNextEffectStep(float timeScaleReading, out EffectStep prevStep, out EffectStep currentStep, out EffectStep nextStep)
		{
			prevStep = null;
			currentStep = null;
			nextStep = null;
			int currentIndex = -1;
			for (int i = 0; i < this.steps.Count; i++)
			{
				EffectStep step = (EffectStep)this.steps[i];
				if (step.timeScaleReading > timeScaleReading)
				{
					break;
				}
				currentStep = step;
				currentIndex = i;
			}

			if (currentStep != null)
			{
				if (currentIndex > 0)
				{
					prevStep = (EffectStep)this.steps[currentIndex - 1];
				}
				if (currentIndex < this.steps.Count - 1)
				{
					nextStep = (EffectStep)this.steps[currentIndex + 1];
				}
			}
		}

		/// <summary>
		/// Finds the key in force at the time and lets it bring the effect there.
		/// </summary>
		public virtual void Update(float timeScaleReading)
		{
			EffectStep prevStep, currentStep, nextStep;
			this.GetPrevAndCurrentAndNextEffectStep(timeScaleReading, out prevStep, out currentStep, out nextStep);
			this.currentStepSave = currentStep;
			this.currentStepSaveTime = timeScaleReading;
			if (currentStep != null)
			{
				currentStep.Update(timeScaleReading, nextStep);
			}
		}

		/// <summary>
		/// Called (by BoneAction.ActingTime) when the acting time of the action moves, with the
		/// old and the new time.
		/// </summary>
		public virtual void SettingsWhenActionActingTimeChanged(float oldActingTime, float newActingTime)
		{
		}

		public virtual TextureContainerCharacter.TexturePack GetParticleTexturePack()
		{
			return null;
		}

		public virtual void Render()
		{
		}

		/// <summary>
		/// Detached copy with cloned keys.
		/// </summary>
		public virtual EffectObject Clone()
		{
			EffectObject copy = new EffectObject(this.boneAction);
			copy.boneAction = null;
			copy.canMoveFirstStep = this.canMoveFirstStep;
			foreach (EffectStep step in this.steps)
			{
				copy.steps.Add(step.Clone());
			}

			return copy;
		}

		public virtual EffectObject Clone(BoneAction boneAction)
		{
			EffectObject copy = new EffectObject(boneAction);
			copy.canMoveFirstStep = this.canMoveFirstStep;
			foreach (EffectStep step in this.steps)
			{
				copy.steps.Add(step.Clone(copy));
			}

			return copy;
		}
	}
}
