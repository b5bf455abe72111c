using System.Drawing;

namespace LanlaNor
{
	/// <summary>
	/// A key of the glow around a character: colour (Color.Empty for no glow), size and
	/// whether the glow is drawn bright (additive).
	/// </summary>
	public class GlowEffectStep : EffectStep
	{
		public Color glowColor = Color.Empty;
		public float glowSize = 1f;
		public bool isGlowEffectBright = true;

		public GlowEffectStep()
		{
		}

		public GlowEffectStep(EffectObject effectObject, int timeScaleReading)
			: base(effectObject, timeScaleReading)
		{
		}

		public GlowEffectStep(EffectObject effectObject, int timeScaleReading, Color glowColor, float glowSize, bool isGlowEffectBright)
			: base(effectObject, timeScaleReading)
		{
			this.glowColor = glowColor;
			this.glowSize = glowSize;
			this.isGlowEffectBright = isGlowEffectBright;
		}

		/// <summary>
		/// Blends colour and size toward the next key and hands the result to the GlowEffect.
		/// An empty colour on either side fades from or to no glow (alpha 0).
		/// </summary>
		public override void Update(float timeScaleReading, EffectStep nextStep)
		{
			GlowEffect glowEffect = this.parent as GlowEffect;
			if (glowEffect == null)
			{
				return;
			}

			GlowEffectStep next = nextStep as GlowEffectStep;
			if (next == null)
			{
				glowEffect.SetCurrentGlow(this.glowColor, this.glowSize, this.isGlowEffectBright);
				return;
			}

			float rate = this.GetElapseRate(timeScaleReading, nextStep);
			Color from = this.glowColor == Color.Empty ? Color.FromArgb(0, next.glowColor) : this.glowColor;
			Color to = next.glowColor == Color.Empty ? Color.FromArgb(0, from) : next.glowColor;
			Color color = (this.glowColor == Color.Empty && next.glowColor == Color.Empty) ? Color.Empty : ColorOperator.Lerp(from, to, rate);
			glowEffect.SetCurrentGlow(color, this.glowSize + (next.glowSize - this.glowSize) * rate, this.isGlowEffectBright);
		}

		public override BasicStep Clone()
		{
			GlowEffectStep copy = (GlowEffectStep)base.Clone(new GlowEffectStep());
			copy.glowColor = this.glowColor;
			copy.glowSize = this.glowSize;
			copy.isGlowEffectBright = this.isGlowEffectBright;
			return copy;
		}
	}
}
