namespace LanlaNor.AnimationDesign
{
    partial class ComponentSymmetryCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.RadioButton rdbX;
        public System.Windows.Forms.RadioButton rdbY;
        public System.Windows.Forms.RadioButton rdbZ;
        public System.Windows.Forms.Button btnPositiveToNegative;
        public System.Windows.Forms.Button btnNegativeToPositive;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.rdbX = new System.Windows.Forms.RadioButton();
            this.rdbY = new System.Windows.Forms.RadioButton();
            this.rdbZ = new System.Windows.Forms.RadioButton();
            this.btnPositiveToNegative = new System.Windows.Forms.Button();
            this.btnNegativeToPositive = new System.Windows.Forms.Button();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdbX
            // 
            this.rdbX.Location = new System.Drawing.Point(8, 16);
            this.rdbX.Name = "rdbX";
            this.rdbX.Size = new System.Drawing.Size(56, 20);
            this.rdbX.Text = "X";
            this.rdbX.Checked = true;
            // 
            // rdbY
            // 
            this.rdbY.Location = new System.Drawing.Point(68, 16);
            this.rdbY.Name = "rdbY";
            this.rdbY.Size = new System.Drawing.Size(56, 20);
            this.rdbY.Text = "Y";
            // 
            // rdbZ
            // 
            this.rdbZ.Location = new System.Drawing.Point(128, 16);
            this.rdbZ.Name = "rdbZ";
            this.rdbZ.Size = new System.Drawing.Size(56, 20);
            this.rdbZ.Text = "Z";
            // 
            // btnPositiveToNegative
            // 
            this.btnPositiveToNegative.Location = new System.Drawing.Point(8, 40);
            this.btnPositiveToNegative.Name = "btnPositiveToNegative";
            this.btnPositiveToNegative.Size = new System.Drawing.Size(86, 24);
            this.btnPositiveToNegative.Text = "+ > -";
            // 
            // btnNegativeToPositive
            // 
            this.btnNegativeToPositive.Location = new System.Drawing.Point(98, 40);
            this.btnNegativeToPositive.Name = "btnNegativeToPositive";
            this.btnNegativeToPositive.Size = new System.Drawing.Size(86, 24);
            this.btnNegativeToPositive.Text = "- > +";
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.rdbX);
            this.gbxMain.Controls.Add(this.rdbY);
            this.gbxMain.Controls.Add(this.rdbZ);
            this.gbxMain.Controls.Add(this.btnPositiveToNegative);
            this.gbxMain.Controls.Add(this.btnNegativeToPositive);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 74);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // ComponentSymmetryCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "ComponentSymmetryCtrl";
            this.Size = new System.Drawing.Size(192, 74);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
