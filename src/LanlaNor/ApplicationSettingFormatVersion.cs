namespace LanlaNor
{
    /// <summary>
    /// The version, "major.minor", of the format of exported libraries and settings; imports of
    /// a newer major or minor number are refused (AnimationDesignForm).
    /// </summary>
    public static class ApplicationSettingFormatVersion
    {
        public const string Version = "2.3";
    }
}
