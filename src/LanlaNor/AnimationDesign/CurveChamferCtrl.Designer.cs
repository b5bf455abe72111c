namespace LanlaNor.AnimationDesign
{
    partial class CurveChamferCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.Label lblAmount;
        private System.Windows.Forms.TextBox txtExtrude;
        public System.Windows.Forms.PictureBox ptxExtrude;
        public System.Windows.Forms.Button btnApply;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.lblAmount = new System.Windows.Forms.Label();
            this.txtExtrude = new System.Windows.Forms.TextBox();
            this.ptxExtrude = new System.Windows.Forms.PictureBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblAmount
            // 
            this.lblAmount.Location = new System.Drawing.Point(8, 16);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(56, 18);
            this.lblAmount.Text = "Amount";
            // 
            // txtExtrude
            // 
            this.txtExtrude.Location = new System.Drawing.Point(68, 16);
            this.txtExtrude.Name = "txtExtrude";
            this.txtExtrude.Size = new System.Drawing.Size(56, 20);
            // 
            // ptxExtrude
            // 
            this.ptxExtrude.Location = new System.Drawing.Point(128, 16);
            this.ptxExtrude.Name = "ptxExtrude";
            this.ptxExtrude.Size = new System.Drawing.Size(56, 20);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(8, 40);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(176, 24);
            this.btnApply.Text = "Apply";
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.lblAmount);
            this.gbxMain.Controls.Add(this.txtExtrude);
            this.gbxMain.Controls.Add(this.ptxExtrude);
            this.gbxMain.Controls.Add(this.btnApply);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 74);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // CurveChamferCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "CurveChamferCtrl";
            this.Size = new System.Drawing.Size(192, 74);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
