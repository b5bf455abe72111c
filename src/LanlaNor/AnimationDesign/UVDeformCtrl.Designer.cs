namespace LanlaNor.AnimationDesign
{
    partial class UVDeformCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.Label lblInfo;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(8, 16);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(176, 36);
            this.lblInfo.Text = "UV Deform";
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.lblInfo);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 62);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // UVDeformCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "UVDeformCtrl";
            this.Size = new System.Drawing.Size(192, 62);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
