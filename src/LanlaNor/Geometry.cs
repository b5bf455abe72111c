/*
 * Static angle helpers converting between radians and degrees, plus an arccosine that accepts dot
 * products slightly beyond ±1.
 */
using System;
using Point = System.Drawing.Point;

namespace LanlaNor
{
    public class Geometry
    {
        public static float RadianToDegree(float r)
        {
            return r * 180f / (float)Math.PI;
        }
        public static float DegreeToRadian(float d)
        {
            return d * (float)Math.PI / 180f;
        }

        public static float DotToAngle(float dot)
        {
            // Rounding error such as 1.0000001 is clamped to 1, giving 0 instead of NaN from Acos.
            if (Math.Abs(dot) > 1)
                dot = Math.Sign(dot);
            return (float)Math.Acos(dot);
        }

    }
}
