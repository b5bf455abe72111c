using System;
using System.Windows.Forms;

namespace LanlaNor
{
    /// <summary>
    /// Tells the user that the program met an error it cannot recover from and will close. The
    /// details can be copied to the clipboard for a report.
    /// </summary>
    public partial class ErrorShutDownForm : Form
    {
        private string details;

        public ErrorShutDownForm(string message, string productName, string version, string details)
        {
            this.InitializeComponent();
            this.details = details ?? string.Empty;
            this.Text = productName + " " + version;
            this.lblMessage.Text = productName + " has met an error and has to close.\r\n" + message;
            this.txtDetails.Text = productName + " " + version + "\r\n" + this.details;
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            try
            {
                Clipboard.SetText(this.txtDetails.Text);
            }
            catch (Exception)
            {
                // The clipboard may be held by another program; copying is only a convenience.
            }
        }
    }
}
