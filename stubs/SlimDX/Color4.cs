// Stand-in for SlimDX (root namespace): Color4, a colour of four float channels (0..1 in the
// usual range; values outside it are kept as they are).
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SlimDX
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct Color4 : IEquatable<Color4>
    {
        public float Red;
        public float Green;
        public float Blue;
        public float Alpha;

        public Color4(float red, float green, float blue) { Alpha = 1f; Red = red; Green = green; Blue = blue; }
        public Color4(float alpha, float red, float green, float blue) { Alpha = alpha; Red = red; Green = green; Blue = blue; }

        /// <summary>From a 32-bit ARGB value (alpha in the top byte), as Color.ToArgb gives.</summary>
        public Color4(int argb)
        {
            Alpha = ((argb >> 24) & 0xFF) / 255f;
            Red = ((argb >> 16) & 0xFF) / 255f;
            Green = ((argb >> 8) & 0xFF) / 255f;
            Blue = (argb & 0xFF) / 255f;
        }

        public Color4(System.Drawing.Color color)
        {
            Alpha = color.A / 255f;
            Red = color.R / 255f;
            Green = color.G / 255f;
            Blue = color.B / 255f;
        }

        private static int ToByte(float value)
        {
            int b = (int)Math.Round(value * 255f);
            return b < 0 ? 0 : (b > 255 ? 255 : b);
        }

        /// <summary>32-bit ARGB; each channel is scaled to 0..255, rounded and clamped.</summary>
        public int ToArgb()
        {
            return (ToByte(Alpha) << 24) | (ToByte(Red) << 16) | (ToByte(Green) << 8) | ToByte(Blue);
        }

        public System.Drawing.Color ToColor()
        {
            return System.Drawing.Color.FromArgb(ToByte(Alpha), ToByte(Red), ToByte(Green), ToByte(Blue));
        }

        /// <summary>Every channel, alpha included, blended as a + (b - a) * amount.</summary>
        public static Color4 Lerp(Color4 a, Color4 b, float amount)
        {
            return new Color4(
                a.Alpha + (b.Alpha - a.Alpha) * amount,
                a.Red + (b.Red - a.Red) * amount,
                a.Green + (b.Green - a.Green) * amount,
                a.Blue + (b.Blue - a.Blue) * amount);
        }

        /// <summary>Moves each colour channel away from (saturation &gt; 1) or toward (&lt; 1) the
        /// colour's luminance grey; alpha is kept.</summary>
        public static Color4 AdjustSaturation(Color4 color, float saturation)
        {
            float grey = color.Red * 0.2125f + color.Green * 0.7154f + color.Blue * 0.0721f;
            return new Color4(
                color.Alpha,
                grey + saturation * (color.Red - grey),
                grey + saturation * (color.Green - grey),
                grey + saturation * (color.Blue - grey));
        }

        /// <summary>Every channel, alpha included, negated.</summary>
        public static Color4 Negate(Color4 color)
        {
            return new Color4(-color.Alpha, -color.Red, -color.Green, -color.Blue);
        }

        public static implicit operator Color4(System.Drawing.Color color) { return new Color4(color); }
        public static explicit operator Color4(int argb) { return new Color4(argb); }

        public static bool operator ==(Color4 a, Color4 b) { return a.Alpha == b.Alpha && a.Red == b.Red && a.Green == b.Green && a.Blue == b.Blue; }
        public static bool operator !=(Color4 a, Color4 b) { return !(a == b); }

        public bool Equals(Color4 other) { return this == other; }
        public override bool Equals(object obj) { return obj is Color4 && this == (Color4)obj; }
        public override int GetHashCode() { return Alpha.GetHashCode() ^ (Red.GetHashCode() * 397) ^ (Green.GetHashCode() * 7919) ^ (Blue.GetHashCode() * 104729); }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "A:{0} R:{1} G:{2} B:{3}", Alpha, Red, Green, Blue);
        }
    }
}
