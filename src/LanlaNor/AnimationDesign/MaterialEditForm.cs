using System;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Colour helpers of the material editing: a colour is split into its hue and saturation at
    /// half lightness (the turning point) and rebuilt at any lightness, black at 0, the turning
    /// point at 0.5 and white at 1, as Color.GetBrightness measures it.
    /// </summary>
    public static class MaterialEditForm
    {
        /// <summary>
        /// The colour of the same hue and saturation at lightness 0.5. Black, white and greys give
        /// mid grey.
        /// </summary>
        public static Color GetTuningPointColor(Color color)
        {
            float l = color.GetBrightness();
            if (l <= 0f || l >= 1f)
            {
                return Color.FromArgb(255, 128, 128, 128);
            }
            // In HSL, a colour at lightness l below 0.5 is the turning point scaled towards black,
            // above 0.5 it is the turning point blended towards white.
            if (l <= 0.5f)
            {
                float k = 0.5f / l;
                return Color.FromArgb(255, Clamp(color.R * k), Clamp(color.G * k), Clamp(color.B * k));
            }
            float t = (l - 0.5f) / 0.5f;
            return Color.FromArgb(255, Clamp((color.R - 255f * t) / (1f - t)), Clamp((color.G - 255f * t) / (1f - t)), Clamp((color.B - 255f * t) / (1f - t)));
        }

        /// <summary>
        /// The colour at the given lightness (0..1) on the line black - turning point - white.
        /// </summary>
        public static Color GetLinearColorByBrightness(Color turningPointColor, float brightness)
        {
            brightness = Math.Max(0f, Math.Min(1f, brightness));
            if (brightness <= 0.5f)
            {
                float k = brightness / 0.5f;
                return Color.FromArgb(255, Clamp(turningPointColor.R * k), Clamp(turningPointColor.G * k), Clamp(turningPointColor.B * k));
            }
            float t = (brightness - 0.5f) / 0.5f;
            return Color.FromArgb(255, Clamp(turningPointColor.R + (255f - turningPointColor.R) * t), Clamp(turningPointColor.G + (255f - turningPointColor.G) * t), Clamp(turningPointColor.B + (255f - turningPointColor.B) * t));
        }

        private static int Clamp(float v)
        {
            return (int)Math.Max(0f, Math.Min(255f, v + 0.5f));
        }
    }
}
