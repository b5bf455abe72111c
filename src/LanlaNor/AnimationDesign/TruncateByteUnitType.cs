namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Decimal places the numeric unit pairs keep when they cut a typed value short.
    /// </summary>
    public static class TruncateByteUnitType
    {
        public const int SIGBYTE1 = 4;
    }
}
