/*
 * Shows a fixed-size dialog whose spinner picks a core count from one up to the machine's count,
 * starting from the value passed in; Levels reads the spinner after the dialog closes.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Sets how many processor cores the parallel modeling work uses, from one up to the number
    /// the machine has. Levels holds the choice after OK.
    /// </summary>
    public class SetNumCoresDialog : FrontOperationForm
    {
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.NumericUpDown nudCores;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

        public SetNumCoresDialog(int numCores, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            // Set before Value so the clamp below uses it; Max keeps it at least the minimum of
            // one.
            this.nudCores.Maximum = Math.Max(1, AbstractGraphicWindow.numCoresInLocalMachine);
            // NumericUpDown throws on a value outside its range, so clamp first: 16 on a 4-core
            // machine starts at 4.
            this.nudCores.Value = Math.Max(this.nudCores.Minimum, Math.Min(this.nudCores.Maximum, numCores));
            this.lblInfo.Text = "Cores in this machine: " + AbstractGraphicWindow.numCoresInLocalMachine;
        }

        public int Levels
        {
            get { return (int)this.nudCores.Value; }
        }


        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.nudCores = new System.Windows.Forms.NumericUpDown();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblInfo.Location = new System.Drawing.Point(12, 12);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(236, 18);
            this.nudCores.Location = new System.Drawing.Point(12, 36);
            this.nudCores.Name = "nudCores";
            this.nudCores.Size = new System.Drawing.Size(80, 20);
            this.nudCores.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(168, 66);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.Text = "Cancel";
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(82, 66);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 26);
            this.btnOK.Text = "OK";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(260, 104);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.nudCores);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetNumCoresDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Number of Processors";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
