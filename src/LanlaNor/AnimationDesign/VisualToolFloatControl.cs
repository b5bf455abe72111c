using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// A small floating panel over the main form naming the active visual tool and holding its
    /// option control (unless the tool suppresses the float form). It is shown when a visual
    /// tool begins and hidden when it exits, which gives the option control back to its panel;
    /// its location is kept in the preferences.
    /// </summary>
    public class VisualToolFloatControl : UserControl
    {
        private Label lblToolName;
        /// <summary>The tool shown, or null while hidden.</summary>
        public BaseModelingOperation operation;
        /// <summary>The option control held, with the panel and place it came from.</summary>
        private Control optionControl;
        private Control optionControlParent;
        private Point optionControlLocation;

        public VisualToolFloatControl()
        {
            this.lblToolName = new Label();
            this.lblToolName.Dock = DockStyle.Top;
            this.lblToolName.Height = 24;
            this.lblToolName.TextAlign = ContentAlignment.MiddleCenter;
            this.Controls.Add(this.lblToolName);
            this.Size = new Size(180, 24);
            this.BorderStyle = BorderStyle.FixedSingle;
            this.AutoScroll = true;
            this.Visible = false;
        }

        /// <summary>Shows the panel for operation on top of owner.</summary>
        public void PutOnShow(BaseModelingOperation operation, Form owner)
        {
            this.PutOnShow(operation != null ? operation.toolName : "", operation != null ? operation.FloatFormOptionControl : null, owner);
            this.operation = operation;
        }

        /// <summary>Shows the panel named toolName holding optionControl (a tool panel of no visual tool) on top of owner.</summary>
        public void PutOnShow(string toolName, Control optionControl, Form owner)
        {
            this.operation = null;
            this.lblToolName.Text = toolName;
            if (owner != null && this.Parent != owner)
            {
                if (this.Parent != null) this.Parent.Controls.Remove(this);
                owner.Controls.Add(this);
            }
            this.HoldOptionControl(optionControl);
            this.PlaceInView(owner);
            this.Visible = true;
            this.BringToFront();
        }

        /// <summary>Whether the panel shows optionControl.</summary>
        public bool IsShowing(Control optionControl)
        {
            return this.Visible && optionControl != null && this.optionControl == optionControl;
        }

        /// <summary>Hides the panel; its location is kept for the next tool.</summary>
        public void ExitShow()
        {
            this.HoldOptionControl(null);
            this.operation = null;
            this.Visible = false;
        }

        /// <summary>Takes the option control under the name (giving back the one held before) and fits the panel to it.</summary>
        private void HoldOptionControl(Control control)
        {
            if (control == this.optionControl)
            {
                return;
            }
            this.AutoScrollPosition = Point.Empty;
            if (this.optionControl != null)
            {
                this.Controls.Remove(this.optionControl);
                this.optionControl.Location = this.optionControlLocation;
                if (this.optionControlParent != null)
                {
                    this.optionControlParent.Controls.Add(this.optionControl);
                }
            }
            this.optionControl = control;
            this.optionControlParent = control != null ? control.Parent : null;
            this.Size = new Size(180, this.lblToolName.Height + 2);
            if (control != null)
            {
                this.optionControlLocation = control.Location;
                if (this.optionControlParent != null)
                {
                    this.optionControlParent.Controls.Remove(control);
                }
                control.Location = new Point(0, this.lblToolName.Height);
                this.Controls.Add(control);
                this.Size = new Size(System.Math.Max(180, control.Width) + 2, this.lblToolName.Height + control.Height + 2);
            }
        }

        /// <summary>
        /// Moves the panel into the top left of the viewport in use when it does not lie inside that
        /// viewport, and cuts it at the viewport's bottom.
        /// </summary>
        private void PlaceInView(Form owner)
        {
            BaseAppForm form = owner as BaseAppForm;
            AbstractGraphicWindow graphicWindow = form != null ? form.graphicWindow as AbstractGraphicWindow : null;
            Control view = graphicWindow != null && graphicWindow.selectedPresentTarget != null ? graphicWindow.selectedPresentTarget.renderTarget : null;
            if (view == null || this.Parent == null)
            {
                return;
            }
            Rectangle area = this.Parent.RectangleToClient(view.RectangleToScreen(view.ClientRectangle));
            if (!area.Contains(this.Location))
            {
                this.Location = new Point(area.Left + 10, area.Top + 10);
            }
            // A panel taller than the viewport below it is cut there and scrolls.
            int room = area.Bottom - this.Top;
            if (this.Height > room && room > 2 * this.lblToolName.Height)
            {
                this.Size = new Size(this.Width + SystemInformation.VerticalScrollBarWidth, room);
            }
        }
    }
}
