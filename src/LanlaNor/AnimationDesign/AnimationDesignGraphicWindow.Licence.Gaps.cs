namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        /// <summary>
        /// The machine serial CheckSerial compares the volume serial with. No serial is issued for this
        /// build, so the check never passes.
        /// </summary>
        static readonly string MY_SERIAL = null;

        /// <summary>
        /// "Register Product": registration goes through the licence server, which this build does not
        /// have; the request is refused and the reason shown.
        /// </summary>
        void HouseSetup()
        {
            string message;
            if (!LanlaNor.Rocket3DAuth.Login(out message))
            {
                myMessageBox.Show(message);
            }
        }

        /// <summary>
        /// "Deregister Product": releasing the licence goes through the licence server as well;
        /// the request is refused and the reason shown.
        /// </summary>
        void HouseRelease()
        {
            string message;
            if (!LanlaNor.Rocket3DAuth.Unlicense(out message))
            {
                myMessageBox.Show(message);
            }
        }
    }
}
