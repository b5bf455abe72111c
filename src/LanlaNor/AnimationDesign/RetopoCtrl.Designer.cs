namespace LanlaNor.AnimationDesign
{
    partial class RetopoCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.Label lblSegments;
        private System.Windows.Forms.NumericUpDown nudSegments;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.lblSegments = new System.Windows.Forms.Label();
            this.nudSegments = new System.Windows.Forms.NumericUpDown();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSegments
            // 
            this.lblSegments.Location = new System.Drawing.Point(8, 16);
            this.lblSegments.Name = "lblSegments";
            this.lblSegments.Size = new System.Drawing.Size(86, 18);
            this.lblSegments.Text = "Segments";
            // 
            // nudSegments
            // 
            this.nudSegments.Location = new System.Drawing.Point(98, 16);
            this.nudSegments.Name = "nudSegments";
            this.nudSegments.Size = new System.Drawing.Size(86, 20);
            this.nudSegments.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudSegments.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudSegments.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.lblSegments);
            this.gbxMain.Controls.Add(this.nudSegments);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 46);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // RetopoCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "RetopoCtrl";
            this.Size = new System.Drawing.Size(192, 46);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
