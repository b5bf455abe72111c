using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// A small floating panel over the main form naming the active visual tool. It is shown
    /// when a visual tool begins and hidden when it exits; its location is kept in the
    /// preferences.
    /// </summary>
    public class VisualToolFloatControl : UserControl
    {
        private Label lblToolName;
        /// <summary>The tool shown, or null while hidden.</summary>
        public BaseModelingOperation operation;

        public VisualToolFloatControl()
        {
            this.lblToolName = new Label();
            this.lblToolName.Dock = DockStyle.Fill;
            this.lblToolName.TextAlign = ContentAlignment.MiddleCenter;
            this.Controls.Add(this.lblToolName);
            this.Size = new Size(180, 24);
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Visible = false;
        }

        /// <summary>Shows the panel for operation on top of owner.</summary>
        public void PutOnShow(BaseModelingOperation operation, Form owner)
        {
            this.operation = operation;
            this.lblToolName.Text = operation != null ? operation.toolName : "";
            if (owner != null && this.Parent != owner)
            {
                if (this.Parent != null) this.Parent.Controls.Remove(this);
                owner.Controls.Add(this);
            }
            this.Visible = true;
            this.BringToFront();
        }

        /// <summary>Hides the panel; its location is kept for the next tool.</summary>
        public void ExitShow()
        {
            this.operation = null;
            this.Visible = false;
        }
    }
}
