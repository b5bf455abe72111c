using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The floating panel over the main form that holds the option control of a stream line
    /// tool. Its location is kept in the preferences; while it is visible, operation is the
    /// tool whose options it shows.
    /// </summary>
    public class StreamLineToolOptionControl : UserControl
    {
        /// <summary>The tool whose options are shown.</summary>
        public IToolOptionControl operation;

        public StreamLineToolOptionControl()
        {
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Visible = false;
        }
    }
}
