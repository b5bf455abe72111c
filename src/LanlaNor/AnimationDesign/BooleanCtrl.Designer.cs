namespace LanlaNor.AnimationDesign
{
    partial class BooleanCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.Label lblA;
        public System.Windows.Forms.TextBox txtA;
        public System.Windows.Forms.ComboBox cmbxComponentA;
        public System.Windows.Forms.CheckBox cbxPickB;
        public System.Windows.Forms.RadioButton rdbUnion;
        public System.Windows.Forms.RadioButton rdbIntersect;
        public System.Windows.Forms.RadioButton rdbSubtractAB;
        public System.Windows.Forms.RadioButton rdbSubtractBA;
        public System.Windows.Forms.RadioButton rdbSplit;
        public System.Windows.Forms.RadioButton rdbCut;
        public System.Windows.Forms.RadioButton rdbChop;
        public System.Windows.Forms.RadioButton rdbAdd;
        public System.Windows.Forms.RadioButton rdbRefine;
        public System.Windows.Forms.RadioButton rdbRemoveInside;
        public System.Windows.Forms.RadioButton rdbRemoveOutside;
        public System.Windows.Forms.CheckBox cbxUseAllComponentsForChop;
        public System.Windows.Forms.CheckBox cbxHideB;
        public System.Windows.Forms.CheckBox cbxCopyB;
        public System.Windows.Forms.CheckBox cbxAdaptAMaterial;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.lblA = new System.Windows.Forms.Label();
            this.txtA = new System.Windows.Forms.TextBox();
            this.cmbxComponentA = new System.Windows.Forms.ComboBox();
            this.cbxPickB = new System.Windows.Forms.CheckBox();
            this.rdbUnion = new System.Windows.Forms.RadioButton();
            this.rdbIntersect = new System.Windows.Forms.RadioButton();
            this.rdbSubtractAB = new System.Windows.Forms.RadioButton();
            this.rdbSubtractBA = new System.Windows.Forms.RadioButton();
            this.rdbSplit = new System.Windows.Forms.RadioButton();
            this.rdbCut = new System.Windows.Forms.RadioButton();
            this.rdbChop = new System.Windows.Forms.RadioButton();
            this.rdbAdd = new System.Windows.Forms.RadioButton();
            this.rdbRefine = new System.Windows.Forms.RadioButton();
            this.rdbRemoveInside = new System.Windows.Forms.RadioButton();
            this.rdbRemoveOutside = new System.Windows.Forms.RadioButton();
            this.cbxUseAllComponentsForChop = new System.Windows.Forms.CheckBox();
            this.cbxHideB = new System.Windows.Forms.CheckBox();
            this.cbxCopyB = new System.Windows.Forms.CheckBox();
            this.cbxAdaptAMaterial = new System.Windows.Forms.CheckBox();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblA
            // 
            this.lblA.Location = new System.Drawing.Point(8, 16);
            this.lblA.Name = "lblA";
            this.lblA.Size = new System.Drawing.Size(86, 18);
            this.lblA.Text = "A";
            // 
            // txtA
            // 
            this.txtA.Location = new System.Drawing.Point(98, 16);
            this.txtA.Name = "txtA";
            this.txtA.Size = new System.Drawing.Size(86, 20);
            this.txtA.ReadOnly = true;
            // 
            // cmbxComponentA
            // 
            this.cmbxComponentA.Location = new System.Drawing.Point(8, 40);
            this.cmbxComponentA.Name = "cmbxComponentA";
            this.cmbxComponentA.Size = new System.Drawing.Size(176, 21);
            this.cmbxComponentA.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // cbxPickB
            // 
            this.cbxPickB.Location = new System.Drawing.Point(8, 65);
            this.cbxPickB.Name = "cbxPickB";
            this.cbxPickB.Size = new System.Drawing.Size(176, 24);
            this.cbxPickB.Text = "Pick B";
            this.cbxPickB.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPickB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rdbUnion
            // 
            this.rdbUnion.Location = new System.Drawing.Point(8, 93);
            this.rdbUnion.Name = "rdbUnion";
            this.rdbUnion.Size = new System.Drawing.Size(86, 20);
            this.rdbUnion.Text = "Union";
            this.rdbUnion.Checked = true;
            // 
            // rdbIntersect
            // 
            this.rdbIntersect.Location = new System.Drawing.Point(98, 93);
            this.rdbIntersect.Name = "rdbIntersect";
            this.rdbIntersect.Size = new System.Drawing.Size(86, 20);
            this.rdbIntersect.Text = "Intersect";
            // 
            // rdbSubtractAB
            // 
            this.rdbSubtractAB.Location = new System.Drawing.Point(8, 117);
            this.rdbSubtractAB.Name = "rdbSubtractAB";
            this.rdbSubtractAB.Size = new System.Drawing.Size(86, 20);
            this.rdbSubtractAB.Text = "A - B";
            // 
            // rdbSubtractBA
            // 
            this.rdbSubtractBA.Location = new System.Drawing.Point(98, 117);
            this.rdbSubtractBA.Name = "rdbSubtractBA";
            this.rdbSubtractBA.Size = new System.Drawing.Size(86, 20);
            this.rdbSubtractBA.Text = "B - A";
            // 
            // rdbSplit
            // 
            this.rdbSplit.Location = new System.Drawing.Point(8, 141);
            this.rdbSplit.Name = "rdbSplit";
            this.rdbSplit.Size = new System.Drawing.Size(86, 20);
            this.rdbSplit.Text = "Split";
            // 
            // rdbCut
            // 
            this.rdbCut.Location = new System.Drawing.Point(98, 141);
            this.rdbCut.Name = "rdbCut";
            this.rdbCut.Size = new System.Drawing.Size(86, 20);
            this.rdbCut.Text = "Cut";
            // 
            // rdbChop
            // 
            this.rdbChop.Location = new System.Drawing.Point(8, 165);
            this.rdbChop.Name = "rdbChop";
            this.rdbChop.Size = new System.Drawing.Size(86, 20);
            this.rdbChop.Text = "Chop";
            // 
            // rdbAdd
            // 
            this.rdbAdd.Location = new System.Drawing.Point(98, 165);
            this.rdbAdd.Name = "rdbAdd";
            this.rdbAdd.Size = new System.Drawing.Size(86, 20);
            this.rdbAdd.Text = "Add";
            // 
            // rdbRefine
            // 
            this.rdbRefine.Location = new System.Drawing.Point(8, 189);
            this.rdbRefine.Name = "rdbRefine";
            this.rdbRefine.Size = new System.Drawing.Size(86, 20);
            this.rdbRefine.Text = "Refine";
            // 
            // rdbRemoveInside
            // 
            this.rdbRemoveInside.Location = new System.Drawing.Point(98, 189);
            this.rdbRemoveInside.Name = "rdbRemoveInside";
            this.rdbRemoveInside.Size = new System.Drawing.Size(86, 20);
            this.rdbRemoveInside.Text = "Remove in";
            // 
            // rdbRemoveOutside
            // 
            this.rdbRemoveOutside.Location = new System.Drawing.Point(8, 213);
            this.rdbRemoveOutside.Name = "rdbRemoveOutside";
            this.rdbRemoveOutside.Size = new System.Drawing.Size(176, 20);
            this.rdbRemoveOutside.Text = "Remove out";
            // 
            // cbxUseAllComponentsForChop
            // 
            this.cbxUseAllComponentsForChop.Location = new System.Drawing.Point(8, 237);
            this.cbxUseAllComponentsForChop.Name = "cbxUseAllComponentsForChop";
            this.cbxUseAllComponentsForChop.Size = new System.Drawing.Size(176, 20);
            this.cbxUseAllComponentsForChop.Text = "Chop with all components";
            // 
            // cbxHideB
            // 
            this.cbxHideB.Location = new System.Drawing.Point(8, 261);
            this.cbxHideB.Name = "cbxHideB";
            this.cbxHideB.Size = new System.Drawing.Size(86, 20);
            this.cbxHideB.Text = "Hide B";
            this.cbxHideB.Checked = true;
            // 
            // cbxCopyB
            // 
            this.cbxCopyB.Location = new System.Drawing.Point(98, 261);
            this.cbxCopyB.Name = "cbxCopyB";
            this.cbxCopyB.Size = new System.Drawing.Size(86, 20);
            this.cbxCopyB.Text = "Copy B";
            // 
            // cbxAdaptAMaterial
            // 
            this.cbxAdaptAMaterial.Location = new System.Drawing.Point(8, 285);
            this.cbxAdaptAMaterial.Name = "cbxAdaptAMaterial";
            this.cbxAdaptAMaterial.Size = new System.Drawing.Size(176, 20);
            this.cbxAdaptAMaterial.Text = "Use material of A";
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.lblA);
            this.gbxMain.Controls.Add(this.txtA);
            this.gbxMain.Controls.Add(this.cmbxComponentA);
            this.gbxMain.Controls.Add(this.cbxPickB);
            this.gbxMain.Controls.Add(this.rdbUnion);
            this.gbxMain.Controls.Add(this.rdbIntersect);
            this.gbxMain.Controls.Add(this.rdbSubtractAB);
            this.gbxMain.Controls.Add(this.rdbSubtractBA);
            this.gbxMain.Controls.Add(this.rdbSplit);
            this.gbxMain.Controls.Add(this.rdbCut);
            this.gbxMain.Controls.Add(this.rdbChop);
            this.gbxMain.Controls.Add(this.rdbAdd);
            this.gbxMain.Controls.Add(this.rdbRefine);
            this.gbxMain.Controls.Add(this.rdbRemoveInside);
            this.gbxMain.Controls.Add(this.rdbRemoveOutside);
            this.gbxMain.Controls.Add(this.cbxUseAllComponentsForChop);
            this.gbxMain.Controls.Add(this.cbxHideB);
            this.gbxMain.Controls.Add(this.cbxCopyB);
            this.gbxMain.Controls.Add(this.cbxAdaptAMaterial);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 315);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // BooleanCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "BooleanCtrl";
            this.Size = new System.Drawing.Size(192, 315);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
