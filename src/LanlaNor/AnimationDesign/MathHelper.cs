/*
 * Holds pi, pi/2 and pi/4 as float constants, each computed in double before narrowing to float.
 */
namespace LanlaNor.AnimationDesign
{
    /// <summary>Angle constants in radians, as floats.</summary>
    public static class MathHelper
    {
        public const float Pi = (float)System.Math.PI;
        public const float PiOver2 = (float)(System.Math.PI / 2.0);
        public const float PiOver4 = (float)(System.Math.PI / 4.0);
    }
}
