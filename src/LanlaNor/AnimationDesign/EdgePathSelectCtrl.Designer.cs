namespace LanlaNor.AnimationDesign
{
    partial class EdgePathSelectCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.Label lblLength;
        private System.Windows.Forms.NumericUpDown nudLength;
        private System.Windows.Forms.Label lblGap;
        private System.Windows.Forms.NumericUpDown nudGap;
        private System.Windows.Forms.Label lblOffset;
        private System.Windows.Forms.NumericUpDown nudOffset;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.lblLength = new System.Windows.Forms.Label();
            this.nudLength = new System.Windows.Forms.NumericUpDown();
            this.lblGap = new System.Windows.Forms.Label();
            this.nudGap = new System.Windows.Forms.NumericUpDown();
            this.lblOffset = new System.Windows.Forms.Label();
            this.nudOffset = new System.Windows.Forms.NumericUpDown();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblLength
            // 
            this.lblLength.Location = new System.Drawing.Point(8, 16);
            this.lblLength.Name = "lblLength";
            this.lblLength.Size = new System.Drawing.Size(86, 18);
            this.lblLength.Text = "Length";
            // 
            // nudLength
            // 
            this.nudLength.Location = new System.Drawing.Point(98, 16);
            this.nudLength.Name = "nudLength";
            this.nudLength.Size = new System.Drawing.Size(86, 20);
            this.nudLength.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLength.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudLength.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblGap
            // 
            this.lblGap.Location = new System.Drawing.Point(8, 40);
            this.lblGap.Name = "lblGap";
            this.lblGap.Size = new System.Drawing.Size(86, 18);
            this.lblGap.Text = "Gap";
            // 
            // nudGap
            // 
            this.nudGap.Location = new System.Drawing.Point(98, 40);
            this.nudGap.Name = "nudGap";
            this.nudGap.Size = new System.Drawing.Size(86, 20);
            this.nudGap.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudGap.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudGap.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // lblOffset
            // 
            this.lblOffset.Location = new System.Drawing.Point(8, 64);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new System.Drawing.Size(86, 18);
            this.lblOffset.Text = "Offset";
            // 
            // nudOffset
            // 
            this.nudOffset.Location = new System.Drawing.Point(98, 64);
            this.nudOffset.Name = "nudOffset";
            this.nudOffset.Size = new System.Drawing.Size(86, 20);
            this.nudOffset.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudOffset.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudOffset.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.lblLength);
            this.gbxMain.Controls.Add(this.nudLength);
            this.gbxMain.Controls.Add(this.lblGap);
            this.gbxMain.Controls.Add(this.nudGap);
            this.gbxMain.Controls.Add(this.lblOffset);
            this.gbxMain.Controls.Add(this.nudOffset);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 94);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // EdgePathSelectCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "EdgePathSelectCtrl";
            this.Size = new System.Drawing.Size(192, 94);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
