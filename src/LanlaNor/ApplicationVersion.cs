namespace LanlaNor
{
    /// <summary>
    /// The program's version, "major.minor" (as StartForm shows it).
    /// </summary>
    public static class ApplicationVersion
    {
        public const string Version = "2.4";
    }
}
