/*
 * Provides one shared float tolerance constant, 1.0E-4, for the sample code.
 */
namespace EmbreeSample
{
    internal static class Constants
	{
		public const float Epsilon = 1.0E-4f;
	}
}
