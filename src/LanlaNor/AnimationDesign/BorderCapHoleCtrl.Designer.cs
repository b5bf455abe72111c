namespace LanlaNor.AnimationDesign
{
    partial class BorderCapHoleCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.Label lblSegment;
        public System.Windows.Forms.NumericUpDown nudSegment;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.lblSegment = new System.Windows.Forms.Label();
            this.nudSegment = new System.Windows.Forms.NumericUpDown();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSegment
            // 
            this.lblSegment.Location = new System.Drawing.Point(8, 16);
            this.lblSegment.Name = "lblSegment";
            this.lblSegment.Size = new System.Drawing.Size(86, 18);
            this.lblSegment.Text = "Segments";
            // 
            // nudSegment
            // 
            this.nudSegment.Location = new System.Drawing.Point(98, 16);
            this.nudSegment.Name = "nudSegment";
            this.nudSegment.Size = new System.Drawing.Size(86, 20);
            this.nudSegment.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudSegment.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudSegment.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.lblSegment);
            this.gbxMain.Controls.Add(this.nudSegment);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 46);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // BorderCapHoleCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "BorderCapHoleCtrl";
            this.Size = new System.Drawing.Size(192, 46);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
