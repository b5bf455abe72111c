/*
 * Holds one bone action's glow at the current time and draws it. Update clears glowColor, then the
 * steps store the blended glow through SetCurrentGlow; Render draws only a visible colour.
 */
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	/// <summary>
	/// The glow every ordinary character's bone action carries. Update leaves the glow of the
	/// current time in glowColor/glowSize; Render has the character draw it.
	/// </summary>
	public class GlowEffect : EffectObject
	{
		public Color glowColor = Color.Empty;
		public float glowSize;
		public bool isGlowBright = true;

		public GlowEffect(BoneAction boneAction)
			: base(boneAction)
		{
		}

		public void SetCurrentGlow(Color glowColor, float glowSize, bool isGlowBright)
		{
			this.glowColor = glowColor;
			this.glowSize = glowSize;
			this.isGlowBright = isGlowBright;
		}

		public override void Update(float timeScaleReading)
		{
			// Cleared first, so a time that no key covers leaves no glow instead of repeating the
			// last frame's.
			this.glowColor = Color.Empty;
			base.Update(timeScaleReading);
		}

		public override void Render()
		{
			// Also skips a fully transparent colour, such as a fade to an empty key at rate 1,
			// which ends at alpha 0.
			if (this.boneAction == null || this.boneAction.character == null || this.glowColor == Color.Empty || this.glowColor.A == 0)
			{
				return;
			}

			// The same colour goes to diffuse, ambient and emissive, so the glow shows in one flat
			// colour.
			Material glowMaterial = new Material();
			Color4 color = new Color4(this.glowColor);
			glowMaterial.Diffuse = color;
			glowMaterial.Ambient = color;
			glowMaterial.Emissive = color;
			this.boneAction.character.DrawGlow(glowMaterial, this.glowSize, this.isGlowBright);
		}

		public override EffectObject Clone()
		{
			GlowEffect copy = new GlowEffect(this.boneAction);
			// This copy belongs to no action; Clone(BoneAction) is the one that binds copy and
			// steps to an action.
			copy.boneAction = null;
			copy.canMoveFirstStep = this.canMoveFirstStep;
			foreach (EffectStep step in this.steps)
			{
				copy.steps.Add(step.Clone());
			}

			return copy;
		}

		public override EffectObject Clone(BoneAction boneAction)
		{
			GlowEffect copy = new GlowEffect(boneAction);
			copy.canMoveFirstStep = this.canMoveFirstStep;
			foreach (EffectStep step in this.steps)
			{
				copy.steps.Add(step.Clone(copy));
			}

			return copy;
		}
	}
}
