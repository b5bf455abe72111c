/*
 * Holds the screen-space AO shader parameters as public mutable fields on the nested AO object,
 * and each field takes its default value when an instance is created.
 */
namespace LanlaNor
{
    public partial class AbstractGraphicWindow
    {
        public partial class PresentTarget
        {
            public partial class AOObject
            {
                // Screen-space AO shader parameters (g_sample_rad, g_intensity, g_scale, g_bias).
                public float gSampleRad = 0.5f;
                public float gIntensity = 1.0f;
                public float gScale = 1.0f;
                public float gBias = 0.0f;
            }
        }
    }
}
