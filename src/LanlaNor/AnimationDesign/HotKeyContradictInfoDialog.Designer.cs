namespace LanlaNor.AnimationDesign
{
    partial class HotKeyContradictInfoDialog
    {
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.TextBox txtTools;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtTools = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(12, 10);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(330, 32);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "The keys are already used by the tools below. Use them for this tool too?";
            // 
            // txtTools
            // 
            this.txtTools.Location = new System.Drawing.Point(12, 46);
            this.txtTools.Multiline = true;
            this.txtTools.Name = "txtTools";
            this.txtTools.ReadOnly = true;
            this.txtTools.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtTools.Size = new System.Drawing.Size(330, 110);
            this.txtTools.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(176, 166);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 26);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(262, 166);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // HotKeyContradictInfoDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(354, 202);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.txtTools);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HotKeyContradictInfoDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Hot Key Conflict";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
