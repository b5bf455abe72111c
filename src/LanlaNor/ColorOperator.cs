/*
 * Static helpers that blend, resaturate or negate System.Drawing colors, forcing every channel
 * back into range before converting back.
 */
using System;
using System.Linq;
using System.Drawing;
using SlimDX;

namespace LanlaNor
{
    public class ColorOperator
    {
        public static Color Interpulate(Color colA, ref Color colB, float amount)
        {
            // Each channel is rounded by adding 0.5 before truncation and then clamped to 0–255;
            // alpha is not blended and the result is opaque. Example: R values 100 and 200 at
            // amount 0.25 give 0.75*100 + 0.25*200 = 125.
            return Color.FromArgb(Math.Min(255, Math.Max(0, (int)((1 - amount) * colA.R + amount * colB.R + 0.5f))),
                Math.Min(255, Math.Max(0, (int)((1 - amount) * colA.G + amount * colB.G + 0.5f))),
                Math.Min(255, Math.Max(0, (int)((1 - amount) * colA.B + amount * colB.B + 0.5f))));
        }
        public static Color Lerp(Color colA, Color colB, float amount)
        {
            Color4 col1 = (Color4)colA;
            Color4 col2 = (Color4)colB;
            // Amounts outside 0–1 extrapolate, so each channel of the result is clamped to 0–1
            // before ToColor.
            Color4 ret = Color4.Lerp(col1, col2, amount);
            if (ret.Alpha < 0) ret.Alpha = 0;
            if (ret.Alpha > 1) ret.Alpha = 1;
            if (ret.Red < 0) ret.Red = 0;
            if (ret.Red > 1) ret.Red = 1;
            if (ret.Green < 0) ret.Green = 0;
            if (ret.Green > 1) ret.Green = 1;
            if (ret.Blue < 0) ret.Blue = 0;
            if (ret.Blue > 1) ret.Blue = 1;
            return ret.ToColor();
        }

        public static Color AdjustSaturation(Color color, float value)
        {
            Color4 col = new Color4(color);
            // The result is clamped because saturation values above 1 can push channels outside
            // 0–1.
            Color4 ret = Color4.AdjustSaturation(col, value);
            if (ret.Alpha < 0) ret.Alpha = 0;
            if (ret.Alpha > 1) ret.Alpha = 1;
            if (ret.Red < 0) ret.Red = 0;
            if (ret.Red > 1) ret.Red = 1;
            if (ret.Green < 0) ret.Green = 0;
            if (ret.Green > 1) ret.Green = 1;
            if (ret.Blue < 0) ret.Blue = 0;
            if (ret.Blue > 1) ret.Blue = 1;
            return ret.ToColor();
        }

        public static Color Negate(Color color)
        {
            Color4 col = new Color4(color);
            Color4 ret = Color4.Negate(col);
            if (ret.Alpha < 0) ret.Alpha = 0;
            if (ret.Alpha > 1) ret.Alpha = 1;
            if (ret.Red < 0) ret.Red = 0;
            if (ret.Red > 1) ret.Red = 1;
            if (ret.Green < 0) ret.Green = 0;
            if (ret.Green > 1) ret.Green = 1;
            if (ret.Blue < 0) ret.Blue = 0;
            if (ret.Blue > 1) ret.Blue = 1;
            return ret.ToColor();
        }
    }
}
