namespace LanlaNor.AnimationDesign
{
    partial class SimplifyCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.Label lblPercent;
        public System.Windows.Forms.NumericUpDown nudPercent;
        private System.Windows.Forms.Label lblThickness;
        private System.Windows.Forms.NumericUpDown nudThickness;
        private System.Windows.Forms.CheckBox cbxEvenSpacing;
        private System.Windows.Forms.CheckBox cbxSelectionOnly;
        private System.Windows.Forms.CheckBox cbxSelectBorderVertices;
        private System.Windows.Forms.CheckBox cbxGenerate;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.lblPercent = new System.Windows.Forms.Label();
            this.nudPercent = new System.Windows.Forms.NumericUpDown();
            this.lblThickness = new System.Windows.Forms.Label();
            this.nudThickness = new System.Windows.Forms.NumericUpDown();
            this.cbxEvenSpacing = new System.Windows.Forms.CheckBox();
            this.cbxSelectionOnly = new System.Windows.Forms.CheckBox();
            this.cbxSelectBorderVertices = new System.Windows.Forms.CheckBox();
            this.cbxGenerate = new System.Windows.Forms.CheckBox();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPercent
            // 
            this.lblPercent.Location = new System.Drawing.Point(8, 16);
            this.lblPercent.Name = "lblPercent";
            this.lblPercent.Size = new System.Drawing.Size(86, 18);
            this.lblPercent.Text = "Keep %";
            // 
            // nudPercent
            // 
            this.nudPercent.Location = new System.Drawing.Point(98, 16);
            this.nudPercent.Name = "nudPercent";
            this.nudPercent.Size = new System.Drawing.Size(86, 20);
            this.nudPercent.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudPercent.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudPercent.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // lblThickness
            // 
            this.lblThickness.Location = new System.Drawing.Point(8, 40);
            this.lblThickness.Name = "lblThickness";
            this.lblThickness.Size = new System.Drawing.Size(86, 18);
            this.lblThickness.Text = "Thickness";
            // 
            // nudThickness
            // 
            this.nudThickness.Location = new System.Drawing.Point(98, 40);
            this.nudThickness.Name = "nudThickness";
            this.nudThickness.Size = new System.Drawing.Size(86, 20);
            this.nudThickness.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudThickness.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudThickness.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudThickness.DecimalPlaces = 3;
            // 
            // cbxEvenSpacing
            // 
            this.cbxEvenSpacing.Location = new System.Drawing.Point(8, 64);
            this.cbxEvenSpacing.Name = "cbxEvenSpacing";
            this.cbxEvenSpacing.Size = new System.Drawing.Size(176, 20);
            this.cbxEvenSpacing.Text = "Even spacing";
            // 
            // cbxSelectionOnly
            // 
            this.cbxSelectionOnly.Location = new System.Drawing.Point(8, 88);
            this.cbxSelectionOnly.Name = "cbxSelectionOnly";
            this.cbxSelectionOnly.Size = new System.Drawing.Size(176, 20);
            this.cbxSelectionOnly.Text = "Selection only";
            // 
            // cbxSelectBorderVertices
            // 
            this.cbxSelectBorderVertices.Location = new System.Drawing.Point(8, 112);
            this.cbxSelectBorderVertices.Name = "cbxSelectBorderVertices";
            this.cbxSelectBorderVertices.Size = new System.Drawing.Size(86, 24);
            this.cbxSelectBorderVertices.Text = "Select Border";
            this.cbxSelectBorderVertices.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSelectBorderVertices.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxGenerate
            // 
            this.cbxGenerate.Location = new System.Drawing.Point(98, 112);
            this.cbxGenerate.Name = "cbxGenerate";
            this.cbxGenerate.Size = new System.Drawing.Size(86, 24);
            this.cbxGenerate.Text = "Generate";
            this.cbxGenerate.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxGenerate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.lblPercent);
            this.gbxMain.Controls.Add(this.nudPercent);
            this.gbxMain.Controls.Add(this.lblThickness);
            this.gbxMain.Controls.Add(this.nudThickness);
            this.gbxMain.Controls.Add(this.cbxEvenSpacing);
            this.gbxMain.Controls.Add(this.cbxSelectionOnly);
            this.gbxMain.Controls.Add(this.cbxSelectBorderVertices);
            this.gbxMain.Controls.Add(this.cbxGenerate);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 146);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // SimplifyCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "SimplifyCtrl";
            this.Size = new System.Drawing.Size(192, 146);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
