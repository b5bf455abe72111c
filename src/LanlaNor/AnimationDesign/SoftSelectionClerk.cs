using System;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The falloff of the brushes (tweak, paint): how strongly a point is moved or painted by
    /// its distance from the brush centre.
    /// </summary>
    public static class SoftSelectionClerk
    {
        /// <summary>
        /// The weight at normalizedDistance (0 at the centre, 1 at the rim): a cosine bell raised
        /// to a power set by the brush style (0 to 100). Style 50 gives the plain bell, lower
        /// styles a sharper peak and higher ones a fuller, flatter top. The rim always weighs 0
        /// and the centre 1.
        /// </summary>
        public static float GetBrushWeight(float normalizedDistance, int brushStyle)
        {
            float d = Math.Max(0f, Math.Min(1f, normalizedDistance));
            float bell = 0.5f * (1f + (float)Math.Cos(Math.PI * d));
            float exponent = (float)Math.Pow(2.0, (50 - Math.Max(0, Math.Min(100, brushStyle))) / 25.0);
            return (float)Math.Pow(bell, exponent);
        }
    }
}
