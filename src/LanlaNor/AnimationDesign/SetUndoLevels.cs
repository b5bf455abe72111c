/*
 * Shows a fixed-size dialog whose spinner picks an undo step count from 1 to 10000, starting from
 * the value passed in; Levels reads the spinner after the dialog closes.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Sets how many undo steps are kept. Levels holds the choice after OK.
    /// </summary>
    public class SetUndoLevels : FrontOperationForm
    {
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.NumericUpDown nudLevels;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

        public SetUndoLevels(int undoLevels, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            // Clamped because NumericUpDown throws outside the range set in InitializeComponent: 0
            // starts at 1, 20000 at 10000.
            this.nudLevels.Value = Math.Max(this.nudLevels.Minimum, Math.Min(this.nudLevels.Maximum, undoLevels));
        }

        public int Levels
        {
            get { return (int)this.nudLevels.Value; }
        }


        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.nudLevels = new System.Windows.Forms.NumericUpDown();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblInfo.Location = new System.Drawing.Point(12, 12);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(236, 18);
            this.lblInfo.Text = "Maximum number of undo steps:";
            this.nudLevels.Location = new System.Drawing.Point(12, 36);
            this.nudLevels.Name = "nudLevels";
            this.nudLevels.Size = new System.Drawing.Size(80, 20);
            this.nudLevels.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLevels.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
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
            this.Controls.Add(this.nudLevels);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetUndoLevels";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Undo Levels";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
