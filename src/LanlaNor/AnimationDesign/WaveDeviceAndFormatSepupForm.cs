/*
 * Holds the recording device name and format index in static fields, so every instance of the form
 * and any other reader share one choice. The constructor first replaces unset values with defaults
 * and then shows them. OK writes the trimmed device text and the selected index back, while Cancel
 * only closes and leaves the fields as they were.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The sound recording device and wave format. The choice is static, saved with the user
    /// settings and read by the recorder; an empty device name stands for the system's default
    /// recording device.
    /// </summary>
    public class WaveDeviceAndFormatSepupForm : FrontOperationForm
    {
        private System.Windows.Forms.Label lblDevice;
        private System.Windows.Forms.TextBox txtDevice;
        private System.Windows.Forms.Label lblFormat;
        private System.Windows.Forms.ComboBox cmbxFormat;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

        /// <summary>The wave formats offered, by index.</summary>
        public static readonly string[] WaveFormats = new string[] {
            "11.025 kHz, 8 bit, mono", "22.05 kHz, 16 bit, mono", "44.1 kHz, 16 bit, mono", "44.1 kHz, 16 bit, stereo", "48 kHz, 16 bit, stereo" };
        /// <summary>The format used unless the user picks another: 44.1 kHz, 16 bit, mono.</summary>
        public const int DefaultFormatIndex = 2;
        /// <summary>
        /// A null device name and a format index of -1 mean "not set yet";
        /// SetDefaultDeviceAndSetting replaces both.
        /// </summary>
        public static string currentDeviceName = null;
        public static int currentFormatIndex = -1;

        /// <summary>
        /// Falls back to the default device and format for whatever is unset or out of range, so a
        /// start without saved settings records with the defaults.
        /// </summary>
        public static void SetDefaultDeviceAndSetting()
        {
            if (currentDeviceName == null)
            {
                currentDeviceName = string.Empty;
            }
            // With five formats, a saved index of 7 or -1 falls back to 2.
            if (currentFormatIndex < 0 || currentFormatIndex >= WaveFormats.Length)
            {
                currentFormatIndex = DefaultFormatIndex;
            }
        }

        public WaveDeviceAndFormatSepupForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            // Run before SelectedIndex is assigned below, so that the combo box receives an index
            // that lies inside its item list.
            SetDefaultDeviceAndSetting();
            this.txtDevice.Text = currentDeviceName;
            this.cmbxFormat.Items.AddRange(WaveFormats);
            this.cmbxFormat.SelectedIndex = currentFormatIndex;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Trimming turns a whitespace-only entry into the empty name, which stands for the
            // default device.
            currentDeviceName = this.txtDevice.Text.Trim();
            // The list is DropDownList and was given a valid index, so this holds one of the
            // WaveFormats indices.
            currentFormatIndex = this.cmbxFormat.SelectedIndex;
        }


        private void InitializeComponent()
        {
            this.lblDevice = new System.Windows.Forms.Label();
            this.txtDevice = new System.Windows.Forms.TextBox();
            this.lblFormat = new System.Windows.Forms.Label();
            this.cmbxFormat = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblDevice.Location = new System.Drawing.Point(12, 12);
            this.lblDevice.Name = "lblDevice";
            this.lblDevice.Size = new System.Drawing.Size(276, 18);
            this.lblDevice.Text = "Recording device (empty: system default)";
            this.txtDevice.Location = new System.Drawing.Point(12, 36);
            this.txtDevice.Name = "txtDevice";
            this.txtDevice.Size = new System.Drawing.Size(276, 20);
            this.lblFormat.Location = new System.Drawing.Point(12, 62);
            this.lblFormat.Name = "lblFormat";
            this.lblFormat.Size = new System.Drawing.Size(276, 18);
            this.lblFormat.Text = "Wave format";
            this.cmbxFormat.Location = new System.Drawing.Point(12, 86);
            this.cmbxFormat.Name = "cmbxFormat";
            this.cmbxFormat.Size = new System.Drawing.Size(276, 21);
            this.cmbxFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(208, 117);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.Text = "Cancel";
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(122, 117);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 26);
            this.btnOK.Text = "OK";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(300, 155);
            this.Controls.Add(this.lblDevice);
            this.Controls.Add(this.txtDevice);
            this.Controls.Add(this.lblFormat);
            this.Controls.Add(this.cmbxFormat);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaveDeviceAndFormatSepupForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Sound Recording Setup";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
