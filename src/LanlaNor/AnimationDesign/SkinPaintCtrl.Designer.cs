namespace LanlaNor.AnimationDesign
{
    partial class SkinPaintCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.Label lblIncrement;
        public System.Windows.Forms.NumericUpDown nudVertexPaintIncreament;
        public System.Windows.Forms.CheckBox cbxPainthrough;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.lblIncrement = new System.Windows.Forms.Label();
            this.nudVertexPaintIncreament = new System.Windows.Forms.NumericUpDown();
            this.cbxPainthrough = new System.Windows.Forms.CheckBox();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblIncrement
            // 
            this.lblIncrement.Location = new System.Drawing.Point(8, 16);
            this.lblIncrement.Name = "lblIncrement";
            this.lblIncrement.Size = new System.Drawing.Size(86, 18);
            this.lblIncrement.Text = "Increment";
            // 
            // nudVertexPaintIncreament
            // 
            this.nudVertexPaintIncreament.Location = new System.Drawing.Point(98, 16);
            this.nudVertexPaintIncreament.Name = "nudVertexPaintIncreament";
            this.nudVertexPaintIncreament.Size = new System.Drawing.Size(86, 20);
            this.nudVertexPaintIncreament.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudVertexPaintIncreament.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudVertexPaintIncreament.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudVertexPaintIncreament.DecimalPlaces = 3;
            // 
            // cbxPainthrough
            // 
            this.cbxPainthrough.Location = new System.Drawing.Point(8, 40);
            this.cbxPainthrough.Name = "cbxPainthrough";
            this.cbxPainthrough.Size = new System.Drawing.Size(176, 20);
            this.cbxPainthrough.Text = "Paint through";
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.lblIncrement);
            this.gbxMain.Controls.Add(this.nudVertexPaintIncreament);
            this.gbxMain.Controls.Add(this.cbxPainthrough);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 70);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // SkinPaintCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "SkinPaintCtrl";
            this.Size = new System.Drawing.Size(192, 70);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
