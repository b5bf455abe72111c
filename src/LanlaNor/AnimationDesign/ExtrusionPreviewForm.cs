using System;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The small floating window shown while an extrude, inset or chamfer is previewed: Apply
    /// keeps the result, Cancel (or Esc) undoes it; both go through CloseForm, which the
    /// operations override. The window opens where it was last left (location, kept with the
    /// preferences).
    /// </summary>
    public class ExtrusionPreviewForm : FrontOperationForm
    {
        /// <summary>Where the window was last placed; (-1, -1) until it has been shown.</summary>
        public static Point location = new Point(-1, -1);

        Button btnApply;
        Button btnCancel;

        public ExtrusionPreviewForm(string title, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.Text = title;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.KeyPreview = true;
            this.ClientSize = new Size(180, 40);

            btnApply = new Button { Text = "Apply", Location = new Point(8, 8), Size = new Size(76, 24) };
            btnCancel = new Button { Text = "Cancel", Location = new Point(94, 8), Size = new Size(76, 24) };
            btnApply.Click += delegate { CloseForm(false); };
            btnCancel.Click += delegate { CloseForm(true); };
            this.Controls.Add(btnApply);
            this.Controls.Add(btnCancel);
            this.AcceptButton = btnApply;

            if (location.X >= 0 && location.Y >= 0)
            {
                this.StartPosition = FormStartPosition.Manual;
                this.Location = location;
            }
            this.LocationChanged += new EventHandler(ExtrusionPreviewForm_LocationChanged);
            this.KeyDown += new KeyEventHandler(ExtrusionPreviewForm_KeyDown);
        }

        void ExtrusionPreviewForm_LocationChanged(object sender, EventArgs e)
        {
            if (this.Visible && this.WindowState == FormWindowState.Normal)
            {
                location = this.Location;
            }
        }

        void ExtrusionPreviewForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                CloseForm(true);
            }
        }

        /// <summary>Ends the preview: cancel undoes it, otherwise it is kept.</summary>
        public virtual void CloseForm(bool cancel)
        {
            this.Close();
        }
    }
}
