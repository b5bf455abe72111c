namespace LanlaNor.AnimationDesign
{
    partial class SkinSymmetryCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.RadioButton rdbSkinSymmetryX;
        public System.Windows.Forms.RadioButton rdbSkinSymmetryY;
        public System.Windows.Forms.RadioButton rdbSkinSymmetryZ;
        private System.Windows.Forms.Label lblOffset;
        public System.Windows.Forms.TextBox txtSkinSymmetryOffSet;
        private System.Windows.Forms.Label lblThreshold;
        public System.Windows.Forms.NumericUpDown nudSkinSymmetryThreshold;
        public System.Windows.Forms.Button btnSkinSymmetryLeftToRight;
        public System.Windows.Forms.Button btnSkinSymmetryRightToLeft;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.rdbSkinSymmetryX = new System.Windows.Forms.RadioButton();
            this.rdbSkinSymmetryY = new System.Windows.Forms.RadioButton();
            this.rdbSkinSymmetryZ = new System.Windows.Forms.RadioButton();
            this.lblOffset = new System.Windows.Forms.Label();
            this.txtSkinSymmetryOffSet = new System.Windows.Forms.TextBox();
            this.lblThreshold = new System.Windows.Forms.Label();
            this.nudSkinSymmetryThreshold = new System.Windows.Forms.NumericUpDown();
            this.btnSkinSymmetryLeftToRight = new System.Windows.Forms.Button();
            this.btnSkinSymmetryRightToLeft = new System.Windows.Forms.Button();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdbSkinSymmetryX
            // 
            this.rdbSkinSymmetryX.Location = new System.Drawing.Point(8, 16);
            this.rdbSkinSymmetryX.Name = "rdbSkinSymmetryX";
            this.rdbSkinSymmetryX.Size = new System.Drawing.Size(56, 20);
            this.rdbSkinSymmetryX.Text = "X";
            this.rdbSkinSymmetryX.Checked = true;
            // 
            // rdbSkinSymmetryY
            // 
            this.rdbSkinSymmetryY.Location = new System.Drawing.Point(68, 16);
            this.rdbSkinSymmetryY.Name = "rdbSkinSymmetryY";
            this.rdbSkinSymmetryY.Size = new System.Drawing.Size(56, 20);
            this.rdbSkinSymmetryY.Text = "Y";
            // 
            // rdbSkinSymmetryZ
            // 
            this.rdbSkinSymmetryZ.Location = new System.Drawing.Point(128, 16);
            this.rdbSkinSymmetryZ.Name = "rdbSkinSymmetryZ";
            this.rdbSkinSymmetryZ.Size = new System.Drawing.Size(56, 20);
            this.rdbSkinSymmetryZ.Text = "Z";
            // 
            // lblOffset
            // 
            this.lblOffset.Location = new System.Drawing.Point(8, 40);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new System.Drawing.Size(86, 18);
            this.lblOffset.Text = "Offset";
            // 
            // txtSkinSymmetryOffSet
            // 
            this.txtSkinSymmetryOffSet.Location = new System.Drawing.Point(98, 40);
            this.txtSkinSymmetryOffSet.Name = "txtSkinSymmetryOffSet";
            this.txtSkinSymmetryOffSet.Size = new System.Drawing.Size(86, 20);
            this.txtSkinSymmetryOffSet.Text = "0";
            // 
            // lblThreshold
            // 
            this.lblThreshold.Location = new System.Drawing.Point(8, 64);
            this.lblThreshold.Name = "lblThreshold";
            this.lblThreshold.Size = new System.Drawing.Size(86, 18);
            this.lblThreshold.Text = "Threshold";
            // 
            // nudSkinSymmetryThreshold
            // 
            this.nudSkinSymmetryThreshold.Location = new System.Drawing.Point(98, 64);
            this.nudSkinSymmetryThreshold.Name = "nudSkinSymmetryThreshold";
            this.nudSkinSymmetryThreshold.Size = new System.Drawing.Size(86, 20);
            this.nudSkinSymmetryThreshold.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudSkinSymmetryThreshold.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudSkinSymmetryThreshold.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudSkinSymmetryThreshold.DecimalPlaces = 3;
            // 
            // btnSkinSymmetryLeftToRight
            // 
            this.btnSkinSymmetryLeftToRight.Location = new System.Drawing.Point(8, 88);
            this.btnSkinSymmetryLeftToRight.Name = "btnSkinSymmetryLeftToRight";
            this.btnSkinSymmetryLeftToRight.Size = new System.Drawing.Size(86, 24);
            this.btnSkinSymmetryLeftToRight.Text = "Left > Right";
            // 
            // btnSkinSymmetryRightToLeft
            // 
            this.btnSkinSymmetryRightToLeft.Location = new System.Drawing.Point(98, 88);
            this.btnSkinSymmetryRightToLeft.Name = "btnSkinSymmetryRightToLeft";
            this.btnSkinSymmetryRightToLeft.Size = new System.Drawing.Size(86, 24);
            this.btnSkinSymmetryRightToLeft.Text = "Right > Left";
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.rdbSkinSymmetryX);
            this.gbxMain.Controls.Add(this.rdbSkinSymmetryY);
            this.gbxMain.Controls.Add(this.rdbSkinSymmetryZ);
            this.gbxMain.Controls.Add(this.lblOffset);
            this.gbxMain.Controls.Add(this.txtSkinSymmetryOffSet);
            this.gbxMain.Controls.Add(this.lblThreshold);
            this.gbxMain.Controls.Add(this.nudSkinSymmetryThreshold);
            this.gbxMain.Controls.Add(this.btnSkinSymmetryLeftToRight);
            this.gbxMain.Controls.Add(this.btnSkinSymmetryRightToLeft);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 122);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // SkinSymmetryCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "SkinSymmetryCtrl";
            this.Size = new System.Drawing.Size(192, 122);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
