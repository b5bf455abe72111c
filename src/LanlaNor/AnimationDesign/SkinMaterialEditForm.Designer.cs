namespace LanlaNor.AnimationDesign
{
    partial class SkinMaterialEditForm
    {
        private System.Windows.Forms.PictureBox ptx;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblDiffuse;
        private System.Windows.Forms.Label lblDiffuseCaption;
        private System.Windows.Forms.Label lblAmbient;
        private System.Windows.Forms.Label lblAmbientCaption;
        private System.Windows.Forms.Label lblSpecular;
        private System.Windows.Forms.Label lblSpecularCaption;
        private System.Windows.Forms.Label lblEmissive;
        private System.Windows.Forms.Label lblEmissiveCaption;
        private System.Windows.Forms.Label lblPower;
        private System.Windows.Forms.NumericUpDown nudPower;
        private System.Windows.Forms.CheckBox cbxFlatShading;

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
            this.ptx = new System.Windows.Forms.PictureBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblDiffuse = new System.Windows.Forms.Label();
            this.lblDiffuseCaption = new System.Windows.Forms.Label();
            this.lblAmbient = new System.Windows.Forms.Label();
            this.lblAmbientCaption = new System.Windows.Forms.Label();
            this.lblSpecular = new System.Windows.Forms.Label();
            this.lblSpecularCaption = new System.Windows.Forms.Label();
            this.lblEmissive = new System.Windows.Forms.Label();
            this.lblEmissiveCaption = new System.Windows.Forms.Label();
            this.lblPower = new System.Windows.Forms.Label();
            this.nudPower = new System.Windows.Forms.NumericUpDown();
            this.cbxFlatShading = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.ptx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPower)).BeginInit();
            this.SuspendLayout();
            // 
            // ptx
            // 
            this.ptx.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ptx.Location = new System.Drawing.Point(12, 12);
            this.ptx.Name = "ptx";
            this.ptx.Size = new System.Drawing.Size(64, 64);
            this.ptx.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(12, 82);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(180, 20);
            this.txtName.TextChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // lblDiffuseCaption
            // 
            this.lblDiffuseCaption.Location = new System.Drawing.Point(12, 110);
            this.lblDiffuseCaption.Name = "lblDiffuseCaption";
            this.lblDiffuseCaption.Size = new System.Drawing.Size(70, 20);
            this.lblDiffuseCaption.Text = "Diffuse";
            // 
            // lblDiffuse
            // 
            this.lblDiffuse.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblDiffuse.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblDiffuse.Location = new System.Drawing.Point(90, 110);
            this.lblDiffuse.Name = "lblDiffuse";
            this.lblDiffuse.Size = new System.Drawing.Size(60, 20);
            this.lblDiffuse.Click += new System.EventHandler(this.lblColor_Click);
            // 
            // lblAmbientCaption
            // 
            this.lblAmbientCaption.Location = new System.Drawing.Point(12, 136);
            this.lblAmbientCaption.Name = "lblAmbientCaption";
            this.lblAmbientCaption.Size = new System.Drawing.Size(70, 20);
            this.lblAmbientCaption.Text = "Ambient";
            // 
            // lblAmbient
            // 
            this.lblAmbient.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblAmbient.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblAmbient.Location = new System.Drawing.Point(90, 136);
            this.lblAmbient.Name = "lblAmbient";
            this.lblAmbient.Size = new System.Drawing.Size(60, 20);
            this.lblAmbient.Click += new System.EventHandler(this.lblColor_Click);
            // 
            // lblSpecularCaption
            // 
            this.lblSpecularCaption.Location = new System.Drawing.Point(12, 162);
            this.lblSpecularCaption.Name = "lblSpecularCaption";
            this.lblSpecularCaption.Size = new System.Drawing.Size(70, 20);
            this.lblSpecularCaption.Text = "Specular";
            // 
            // lblSpecular
            // 
            this.lblSpecular.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSpecular.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSpecular.Location = new System.Drawing.Point(90, 162);
            this.lblSpecular.Name = "lblSpecular";
            this.lblSpecular.Size = new System.Drawing.Size(60, 20);
            this.lblSpecular.Click += new System.EventHandler(this.lblColor_Click);
            // 
            // lblEmissiveCaption
            // 
            this.lblEmissiveCaption.Location = new System.Drawing.Point(12, 188);
            this.lblEmissiveCaption.Name = "lblEmissiveCaption";
            this.lblEmissiveCaption.Size = new System.Drawing.Size(70, 20);
            this.lblEmissiveCaption.Text = "Emissive";
            // 
            // lblEmissive
            // 
            this.lblEmissive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblEmissive.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblEmissive.Location = new System.Drawing.Point(90, 188);
            this.lblEmissive.Name = "lblEmissive";
            this.lblEmissive.Size = new System.Drawing.Size(60, 20);
            this.lblEmissive.Click += new System.EventHandler(this.lblColor_Click);
            // 
            // lblPower
            // 
            this.lblPower.Location = new System.Drawing.Point(12, 216);
            this.lblPower.Name = "lblPower";
            this.lblPower.Size = new System.Drawing.Size(70, 20);
            this.lblPower.Text = "Power";
            // 
            // nudPower
            // 
            this.nudPower.DecimalPlaces = 1;
            this.nudPower.Location = new System.Drawing.Point(90, 214);
            this.nudPower.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudPower.Name = "nudPower";
            this.nudPower.Size = new System.Drawing.Size(60, 20);
            this.nudPower.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // cbxFlatShading
            // 
            this.cbxFlatShading.Location = new System.Drawing.Point(12, 242);
            this.cbxFlatShading.Name = "cbxFlatShading";
            this.cbxFlatShading.Size = new System.Drawing.Size(140, 20);
            this.cbxFlatShading.Text = "Flat shading";
            this.cbxFlatShading.CheckedChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // SkinMaterialEditForm
            // 
            this.ClientSize = new System.Drawing.Size(204, 272);
            this.Controls.Add(this.ptx);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblDiffuseCaption);
            this.Controls.Add(this.lblDiffuse);
            this.Controls.Add(this.lblAmbientCaption);
            this.Controls.Add(this.lblAmbient);
            this.Controls.Add(this.lblSpecularCaption);
            this.Controls.Add(this.lblSpecular);
            this.Controls.Add(this.lblEmissiveCaption);
            this.Controls.Add(this.lblEmissive);
            this.Controls.Add(this.lblPower);
            this.Controls.Add(this.nudPower);
            this.Controls.Add(this.cbxFlatShading);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SkinMaterialEditForm";
            this.ShowInTaskbar = false;
            this.Text = "Material";
            ((System.ComponentModel.ISupportInitialize)(this.ptx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPower)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
