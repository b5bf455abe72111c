namespace LanlaNor
{
    /// <summary>
    /// Licence client of the Rocket3D edition. Its licence server is not part of this build: the
    /// stand-in below refuses every login and every licence release, so the licence check stays
    /// in force and no licence is ever granted. No network address is contacted.
    /// </summary>
    public static class Rocket3DAuth
    {
        /// <summary>The security protocol used for the web requests, kept with the preferences.</summary>
        public static int WebSecurityProtocol;

        public const string RefusedMessage = "The licence server is not available. The licence was not changed.";

        /// <summary>Asks the licence server to log the user in; always refused.</summary>
        public static bool Login(out string message)
        {
            message = RefusedMessage;
            return false;
        }

        /// <summary>Asks the licence server to release this machine's licence; always refused.</summary>
        public static bool Unlicense(out string message)
        {
            message = RefusedMessage;
            return false;
        }
    }
}
