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

        private Label lblToolName;
        /// <summary>The option control held, with the panel and place it came from.</summary>
        private Control optionControl;
        private Control optionControlParent;
        private System.Drawing.Point optionControlLocation;

        public StreamLineToolOptionControl()
        {
            this.lblToolName = new Label();
            this.lblToolName.Dock = DockStyle.Top;
            this.lblToolName.Height = 24;
            this.lblToolName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Controls.Add(this.lblToolName);
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Visible = false;
        }

        /// <summary>Shows the tool's option control under its name on top of owner, in the top left of the viewport in use unless placed inside it.</summary>
        public void PutOnShow(IToolOptionControl operation, Form owner)
        {
            this.ExitShow();
            this.operation = operation;
            this.lblToolName.Text = operation.DisplayTitleName();
            if (this.Parent != owner)
            {
                if (this.Parent != null) this.Parent.Controls.Remove(this);
                owner.Controls.Add(this);
            }
            Control control = operation.GetToolOptionControl();
            this.Size = new System.Drawing.Size(180, this.lblToolName.Height + 2);
            if (control != null)
            {
                this.optionControl = control;
                this.optionControlParent = control.Parent;
                this.optionControlLocation = control.Location;
                if (this.optionControlParent != null) this.optionControlParent.Controls.Remove(control);
                control.Location = new System.Drawing.Point(0, this.lblToolName.Height);
                control.Visible = true;
                this.Controls.Add(control);
                this.Size = new System.Drawing.Size(System.Math.Max(180, control.Width) + 2, this.lblToolName.Height + control.Height + 2);
            }
            BaseAppForm form = owner as BaseAppForm;
            AbstractGraphicWindow graphicWindow = form != null ? form.graphicWindow as AbstractGraphicWindow : null;
            Control view = graphicWindow != null && graphicWindow.selectedPresentTarget != null ? graphicWindow.selectedPresentTarget.renderTarget : null;
            if (view != null)
            {
                System.Drawing.Rectangle area = owner.RectangleToClient(view.RectangleToScreen(view.ClientRectangle));
                if (!area.Contains(this.Location)) this.Location = new System.Drawing.Point(area.Left + 10, area.Top + 10);
            }
            this.Visible = true;
            this.BringToFront();
        }

        /// <summary>Hides the panel and gives the option control back to its panel.</summary>
        public void ExitShow()
        {
            if (this.optionControl != null)
            {
                this.Controls.Remove(this.optionControl);
                this.optionControl.Location = this.optionControlLocation;
                if (this.optionControlParent != null) this.optionControlParent.Controls.Add(this.optionControl);
                this.optionControl = null;
            }
            this.Visible = false;
        }
    }
}
