namespace LanlaNor.AnimationDesign
{
    partial class SceneExportForm
    {
        private System.Windows.Forms.ComboBox cmbxUpAxis;
        private System.Windows.Forms.Label lblcmbxUpAxis;
        private System.Windows.Forms.ComboBox cmbxRotationStyle;
        private System.Windows.Forms.Label lblcmbxRotationStyle;
        private System.Windows.Forms.TextBox txtUnit;
        private System.Windows.Forms.Label lbltxtUnit;
        private System.Windows.Forms.ComboBox cmbxUnitName;
        private System.Windows.Forms.Label lblcmbxUnitName;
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
            this.cmbxUpAxis = new System.Windows.Forms.ComboBox();
            this.lblcmbxUpAxis = new System.Windows.Forms.Label();
            this.cmbxRotationStyle = new System.Windows.Forms.ComboBox();
            this.lblcmbxRotationStyle = new System.Windows.Forms.Label();
            this.txtUnit = new System.Windows.Forms.TextBox();
            this.lbltxtUnit = new System.Windows.Forms.Label();
            this.cmbxUnitName = new System.Windows.Forms.ComboBox();
            this.lblcmbxUnitName = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblcmbxUpAxis.Location = new System.Drawing.Point(12, 15);
            this.lblcmbxUpAxis.Size = new System.Drawing.Size(110, 18);
            this.lblcmbxUpAxis.Text = "Up axis";
            // 
            // cmbxUpAxis
            // 
            this.cmbxUpAxis.Location = new System.Drawing.Point(128, 12);
            this.cmbxUpAxis.Name = "cmbxUpAxis";
            this.cmbxUpAxis.Size = new System.Drawing.Size(130, 21);
            this.cmbxUpAxis.TabIndex = 0;
            this.cmbxUpAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxUpAxis.Items.AddRange(new object[] { "X_UP", "Y_UP", "Z_UP" });
            this.lblcmbxRotationStyle.Location = new System.Drawing.Point(12, 43);
            this.lblcmbxRotationStyle.Size = new System.Drawing.Size(110, 18);
            this.lblcmbxRotationStyle.Text = "Rotation format";
            // 
            // cmbxRotationStyle
            // 
            this.cmbxRotationStyle.Location = new System.Drawing.Point(128, 40);
            this.cmbxRotationStyle.Name = "cmbxRotationStyle";
            this.cmbxRotationStyle.Size = new System.Drawing.Size(130, 21);
            this.cmbxRotationStyle.TabIndex = 1;
            this.cmbxRotationStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxRotationStyle.Items.AddRange(new object[] { "Rotation ZYX", "Rotation XYZ", "Rotation Axis" });
            this.lbltxtUnit.Location = new System.Drawing.Point(12, 71);
            this.lbltxtUnit.Size = new System.Drawing.Size(110, 18);
            this.lbltxtUnit.Text = "Unit count";
            // 
            // txtUnit
            // 
            this.txtUnit.Location = new System.Drawing.Point(128, 68);
            this.txtUnit.Name = "txtUnit";
            this.txtUnit.Size = new System.Drawing.Size(130, 21);
            this.txtUnit.TabIndex = 2;
            this.txtUnit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtUnit_KeyPress);
            this.lblcmbxUnitName.Location = new System.Drawing.Point(12, 99);
            this.lblcmbxUnitName.Size = new System.Drawing.Size(110, 18);
            this.lblcmbxUnitName.Text = "Unit";
            // 
            // cmbxUnitName
            // 
            this.cmbxUnitName.Location = new System.Drawing.Point(128, 96);
            this.cmbxUnitName.Name = "cmbxUnitName";
            this.cmbxUnitName.Size = new System.Drawing.Size(130, 21);
            this.cmbxUnitName.TabIndex = 3;
            this.cmbxUnitName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxUnitName.Items.AddRange(new object[] { "centimeter", "meter", "inch", "foot" });
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(92, 132);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 26);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(178, 132);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.Text = "Cancel";
            // 
            // SceneExportForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(270, 168);
            this.Controls.Add(this.lblcmbxUpAxis);
            this.Controls.Add(this.cmbxUpAxis);
            this.Controls.Add(this.lblcmbxRotationStyle);
            this.Controls.Add(this.cmbxRotationStyle);
            this.Controls.Add(this.lbltxtUnit);
            this.Controls.Add(this.txtUnit);
            this.Controls.Add(this.lblcmbxUnitName);
            this.Controls.Add(this.cmbxUnitName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SceneExportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Scene Export Options";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
