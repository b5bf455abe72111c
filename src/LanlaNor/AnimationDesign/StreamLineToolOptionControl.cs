using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The floating panel over the main form that holds the option control of a stream line
    /// tool. Its location is kept in the preferences; while it is visible, operation is the
    /// tool whose options it shows.
    /// </summary>
    public class StreamLineToolOptionControl : VisualToolFloatControl
    {
        /// <summary>The tool whose options are shown.</summary>
        public new IToolOptionControl operation;

        /// <summary>Shows the tool's option control under its name on top of owner, as the visual tool panel shows a tool's.</summary>
        public void PutOnShow(IToolOptionControl operation, Form owner)
        {
            Control control = operation.GetToolOptionControl();
            if (control != null) control.Visible = true;
            this.PutOnShow(operation.DisplayTitleName(), control, owner);
            this.operation = operation;
        }
    }
}
