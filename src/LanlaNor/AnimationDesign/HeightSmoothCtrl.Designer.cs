namespace LanlaNor.AnimationDesign
{
    partial class HeightSmoothCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.Button btnSmooth;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.btnSmooth = new System.Windows.Forms.Button();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSmooth
            // 
            this.btnSmooth.Location = new System.Drawing.Point(8, 16);
            this.btnSmooth.Name = "btnSmooth";
            this.btnSmooth.Size = new System.Drawing.Size(176, 24);
            this.btnSmooth.Text = "Smooth Height";
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.btnSmooth);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 50);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // HeightSmoothCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "HeightSmoothCtrl";
            this.Size = new System.Drawing.Size(192, 50);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
