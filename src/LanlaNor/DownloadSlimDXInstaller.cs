/*
 * Builds a fixed, centred dialog entirely in code: a question label, a read-only multiline box
 * holding the error text, and two buttons. The buttons carry DialogResult values, so the caller
 * reads the user's choice from ShowDialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor
{
    /// <summary>
    /// Shown when the Direct3D device cannot be set up: it shows the error and asks whether to
    /// download the SlimDX runtime installer. ShowDialog returns Yes when the user wants it, No
    /// otherwise.
    /// </summary>
    public class DownloadSlimDXInstaller : FrontOperationForm
    {
        /// <summary>
        /// graphicWindow and parentForm are only passed on to the base form; errorText is shown
        /// unchanged in the text box.
        /// </summary>
        public DownloadSlimDXInstaller(string errorText, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.Text = "Direct3D could not be started";
            this.ClientSize = new Size(480, 300);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;

            Label lblQuestion = new Label();
            lblQuestion.Text = "The graphics device could not be created. The SlimDX runtime may be missing. Download its installer?";
            lblQuestion.SetBounds(10, 10, 460, 36);

            TextBox txtError = new TextBox();
            txtError.Multiline = true;
            txtError.ReadOnly = true;
            txtError.ScrollBars = ScrollBars.Both;
            txtError.Text = errorText;
            txtError.SetBounds(10, 50, 460, 200);

            Button btnYes = new Button();
            btnYes.Text = "Download";
            // A button with a DialogResult closes the modal dialog with that value when clicked,
            // so no click handler is needed.
            btnYes.DialogResult = DialogResult.Yes;
            btnYes.SetBounds(300, 262, 80, 26);

            Button btnNo = new Button();
            btnNo.Text = "Close";
            btnNo.DialogResult = DialogResult.No;
            // Both buttons sit on one row at y 262, and Close ends at x 470, which leaves a
            // 10-pixel margin in the 480-wide client area.
            btnNo.SetBounds(390, 262, 80, 26);

            this.Controls.AddRange(new Control[] { lblQuestion, txtError, btnYes, btnNo });
            // Enter presses Download and Escape presses Close.
            this.AcceptButton = btnYes;
            this.CancelButton = btnNo;
        }
    }
}
