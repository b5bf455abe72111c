using System;

namespace LanlaNor
{
    /// <summary>Small float helpers.</summary>
    public static class HMath
    {
        // Largest difference, relative to the larger magnitude (at least 1), still taken as equal.
        private const float closeTolerance = 1e-5f;

        /// <summary>True when a and b differ only by rounding noise.</summary>
        public static bool AreFloatsClose(float a, float b)
        {
            float scale = Math.Max(1.0f, Math.Max(Math.Abs(a), Math.Abs(b)));
            return Math.Abs(a - b) <= closeTolerance * scale;
        }
    }
}
