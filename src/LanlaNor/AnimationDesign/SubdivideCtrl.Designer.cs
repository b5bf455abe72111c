namespace LanlaNor.AnimationDesign
{
    partial class SubdivideCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.CheckBox cbxSmooth;
        public System.Windows.Forms.CheckBox cbxSelectionOnly;
        public System.Windows.Forms.Button btnSudivide;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.cbxSmooth = new System.Windows.Forms.CheckBox();
            this.cbxSelectionOnly = new System.Windows.Forms.CheckBox();
            this.btnSudivide = new System.Windows.Forms.Button();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbxSmooth
            // 
            this.cbxSmooth.Location = new System.Drawing.Point(8, 16);
            this.cbxSmooth.Name = "cbxSmooth";
            this.cbxSmooth.Size = new System.Drawing.Size(176, 20);
            this.cbxSmooth.Text = "Smooth";
            this.cbxSmooth.Checked = true;
            // 
            // cbxSelectionOnly
            // 
            this.cbxSelectionOnly.Location = new System.Drawing.Point(8, 40);
            this.cbxSelectionOnly.Name = "cbxSelectionOnly";
            this.cbxSelectionOnly.Size = new System.Drawing.Size(176, 20);
            this.cbxSelectionOnly.Text = "Selection only";
            // 
            // btnSudivide
            // 
            this.btnSudivide.Location = new System.Drawing.Point(8, 64);
            this.btnSudivide.Name = "btnSudivide";
            this.btnSudivide.Size = new System.Drawing.Size(176, 24);
            this.btnSudivide.Text = "Subdivide";
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.cbxSmooth);
            this.gbxMain.Controls.Add(this.cbxSelectionOnly);
            this.gbxMain.Controls.Add(this.btnSudivide);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 98);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // SubdivideCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "SubdivideCtrl";
            this.Size = new System.Drawing.Size(192, 98);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
