namespace LanlaNor.AnimationDesign
{
    partial class SubEdgeSelectCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.Label lblLevel;
        private System.Windows.Forms.NumericUpDown nudLevel;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.lblLevel = new System.Windows.Forms.Label();
            this.nudLevel = new System.Windows.Forms.NumericUpDown();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblLevel
            // 
            this.lblLevel.Location = new System.Drawing.Point(8, 16);
            this.lblLevel.Name = "lblLevel";
            this.lblLevel.Size = new System.Drawing.Size(86, 18);
            this.lblLevel.Text = "Level";
            // 
            // nudLevel
            // 
            this.nudLevel.Location = new System.Drawing.Point(98, 16);
            this.nudLevel.Name = "nudLevel";
            this.nudLevel.Size = new System.Drawing.Size(86, 20);
            this.nudLevel.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLevel.Maximum = new decimal(new int[] { 6, 0, 0, 0 });
            this.nudLevel.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.lblLevel);
            this.gbxMain.Controls.Add(this.nudLevel);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 46);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // SubEdgeSelectCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "SubEdgeSelectCtrl";
            this.Size = new System.Drawing.Size(192, 46);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
