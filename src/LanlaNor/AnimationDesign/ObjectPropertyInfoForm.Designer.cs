namespace LanlaNor.AnimationDesign
{
    partial class ObjectPropertyInfoForm
    {
        protected System.Windows.Forms.Label lblName;
        protected System.Windows.Forms.Label lblNumFiles;
        protected System.Windows.Forms.Label lblTotalBytes;
        protected System.Windows.Forms.CheckBox cbxProtected;
        protected System.Windows.Forms.Button btnOK;
        protected System.Windows.Forms.Button btnCancel;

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
            this.lblName = new System.Windows.Forms.Label();
            this.lblNumFiles = new System.Windows.Forms.Label();
            this.lblTotalBytes = new System.Windows.Forms.Label();
            this.cbxProtected = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(12, 10);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(260, 18);
            this.lblName.TabIndex = 0;
            // 
            // lblNumFiles
            // 
            this.lblNumFiles.Location = new System.Drawing.Point(12, 34);
            this.lblNumFiles.Name = "lblNumFiles";
            this.lblNumFiles.Size = new System.Drawing.Size(260, 18);
            this.lblNumFiles.TabIndex = 1;
            // 
            // lblTotalBytes
            // 
            this.lblTotalBytes.Location = new System.Drawing.Point(12, 56);
            this.lblTotalBytes.Name = "lblTotalBytes";
            this.lblTotalBytes.Size = new System.Drawing.Size(260, 18);
            this.lblTotalBytes.TabIndex = 2;
            // 
            // cbxProtected
            // 
            this.cbxProtected.Location = new System.Drawing.Point(12, 124);
            this.cbxProtected.Name = "cbxProtected";
            this.cbxProtected.Size = new System.Drawing.Size(200, 20);
            this.cbxProtected.TabIndex = 3;
            this.cbxProtected.Text = "Protected";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(106, 152);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 26);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(192, 152);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            // 
            // ObjectPropertyInfoForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 188);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblNumFiles);
            this.Controls.Add(this.lblTotalBytes);
            this.Controls.Add(this.cbxProtected);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ObjectPropertyInfoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
