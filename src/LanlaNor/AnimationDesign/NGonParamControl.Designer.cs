namespace LanlaNor.AnimationDesign
{
    partial class NGonParamControl
    {
        public System.Windows.Forms.GroupBox gbxParams;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox gbxCreatMethods;
        private System.Windows.Forms.GroupBox gbxFacingOptions;
        private System.Windows.Forms.GroupBox groupBox2;
        public System.Windows.Forms.CheckBox cbxCreate;
        public System.Windows.Forms.CheckBox cbxReset;
        public System.Windows.Forms.CheckBox cbxOrganic;
        public System.Windows.Forms.CheckBox cbxUsingSnapNormal;
        private System.Windows.Forms.RadioButton rdbClick;
        private System.Windows.Forms.RadioButton rdbDrop;
        private System.Windows.Forms.RadioButton rdbX;
        private System.Windows.Forms.RadioButton rdbY;
        private System.Windows.Forms.RadioButton rdbZ;
        private System.Windows.Forms.RadioButton rdbOrigin;
        private System.Windows.Forms.RadioButton rdbSelection;
        private System.Windows.Forms.RadioButton rdbSelectionWorld;
        private System.Windows.Forms.RadioButton rdbSubobjectSelection;
        private System.Windows.Forms.ToolTip toolTip1;
        public System.Windows.Forms.TextBox txtRadius;
        private System.Windows.Forms.PictureBox ctrlScaleRadius;
        private System.Windows.Forms.Label lbltxtRadius;
        public System.Windows.Forms.TextBox txtRadius2;
        private System.Windows.Forms.PictureBox ctrlScaleRadius2;
        private System.Windows.Forms.Label lbltxtRadius2;
        public System.Windows.Forms.NumericUpDown nudSides;
        private System.Windows.Forms.Panel panelSideParent;
        private System.Windows.Forms.Panel panelSideChild;
        private System.Windows.Forms.Label lblnudSides;
        public System.Windows.Forms.CheckBox cbxQuad;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gbxParams = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.gbxCreatMethods = new System.Windows.Forms.GroupBox();
            this.gbxFacingOptions = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbxCreate = new System.Windows.Forms.CheckBox();
            this.cbxReset = new System.Windows.Forms.CheckBox();
            this.cbxOrganic = new System.Windows.Forms.CheckBox();
            this.cbxUsingSnapNormal = new System.Windows.Forms.CheckBox();
            this.rdbClick = new System.Windows.Forms.RadioButton();
            this.rdbDrop = new System.Windows.Forms.RadioButton();
            this.rdbX = new System.Windows.Forms.RadioButton();
            this.rdbY = new System.Windows.Forms.RadioButton();
            this.rdbZ = new System.Windows.Forms.RadioButton();
            this.rdbOrigin = new System.Windows.Forms.RadioButton();
            this.rdbSelection = new System.Windows.Forms.RadioButton();
            this.rdbSelectionWorld = new System.Windows.Forms.RadioButton();
            this.rdbSubobjectSelection = new System.Windows.Forms.RadioButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.txtRadius = new System.Windows.Forms.TextBox();
            this.ctrlScaleRadius = new System.Windows.Forms.PictureBox();
            this.lbltxtRadius = new System.Windows.Forms.Label();
            this.txtRadius2 = new System.Windows.Forms.TextBox();
            this.ctrlScaleRadius2 = new System.Windows.Forms.PictureBox();
            this.lbltxtRadius2 = new System.Windows.Forms.Label();
            this.nudSides = new System.Windows.Forms.NumericUpDown();
            this.panelSideParent = new System.Windows.Forms.Panel();
            this.panelSideChild = new System.Windows.Forms.Panel();
            this.lblnudSides = new System.Windows.Forms.Label();
            this.cbxQuad = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(4, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(184, 118);
            this.gbxParams.Controls.Add(this.groupBox1);
            // 
            // lbltxtRadius
            // 
            this.lbltxtRadius.Location = new System.Drawing.Point(6, 16);
            this.lbltxtRadius.Name = "lbltxtRadius";
            this.lbltxtRadius.Size = new System.Drawing.Size(70, 18);
            this.lbltxtRadius.Text = "Radius";
            this.groupBox1.Controls.Add(this.lbltxtRadius);
            // 
            // txtRadius
            // 
            this.txtRadius.Location = new System.Drawing.Point(78, 14);
            this.txtRadius.Name = "txtRadius";
            this.txtRadius.Size = new System.Drawing.Size(76, 20);
            this.groupBox1.Controls.Add(this.txtRadius);
            // 
            // ctrlScaleRadius
            // 
            this.ctrlScaleRadius.Location = new System.Drawing.Point(156, 14);
            this.ctrlScaleRadius.Name = "ctrlScaleRadius";
            this.ctrlScaleRadius.Size = new System.Drawing.Size(20, 20);
            this.groupBox1.Controls.Add(this.ctrlScaleRadius);
            // 
            // lbltxtRadius2
            // 
            this.lbltxtRadius2.Location = new System.Drawing.Point(6, 42);
            this.lbltxtRadius2.Name = "lbltxtRadius2";
            this.lbltxtRadius2.Size = new System.Drawing.Size(70, 18);
            this.lbltxtRadius2.Text = "Radius 2";
            this.groupBox1.Controls.Add(this.lbltxtRadius2);
            // 
            // txtRadius2
            // 
            this.txtRadius2.Location = new System.Drawing.Point(78, 40);
            this.txtRadius2.Name = "txtRadius2";
            this.txtRadius2.Size = new System.Drawing.Size(76, 20);
            this.groupBox1.Controls.Add(this.txtRadius2);
            // 
            // ctrlScaleRadius2
            // 
            this.ctrlScaleRadius2.Location = new System.Drawing.Point(156, 40);
            this.ctrlScaleRadius2.Name = "ctrlScaleRadius2";
            this.ctrlScaleRadius2.Size = new System.Drawing.Size(20, 20);
            this.groupBox1.Controls.Add(this.ctrlScaleRadius2);
            // 
            // lblnudSides
            // 
            this.lblnudSides.Location = new System.Drawing.Point(6, 68);
            this.lblnudSides.Name = "lblnudSides";
            this.lblnudSides.Size = new System.Drawing.Size(70, 18);
            this.lblnudSides.Text = "Sides";
            this.groupBox1.Controls.Add(this.lblnudSides);
            // 
            // nudSides
            // 
            this.nudSides.Location = new System.Drawing.Point(78, 66);
            this.nudSides.Name = "nudSides";
            this.nudSides.Size = new System.Drawing.Size(60, 20);
            this.nudSides.Minimum = new decimal(new int[] { 3, 0, 0, 0 });
            this.nudSides.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.nudSides.Value = new decimal(new int[] { 6, 0, 0, 0 });
            this.groupBox1.Controls.Add(this.nudSides);
            // 
            // panelSideParent
            // 
            this.panelSideParent.Location = new System.Drawing.Point(140, 66);
            this.panelSideParent.Name = "panelSideParent";
            this.panelSideParent.Size = new System.Drawing.Size(36, 20);
            this.panelSideParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.groupBox1.Controls.Add(this.panelSideParent);
            // 
            // panelSideChild
            // 
            this.panelSideChild.Location = new System.Drawing.Point(0, 0);
            this.panelSideChild.Name = "panelSideChild";
            this.panelSideChild.Size = new System.Drawing.Size(8, 18);
            this.panelSideChild.BackColor = System.Drawing.Color.SteelBlue;
            this.panelSideParent.Controls.Add(this.panelSideChild);
            // 
            // cbxQuad
            // 
            this.cbxQuad.Location = new System.Drawing.Point(6, 92);
            this.cbxQuad.Name = "cbxQuad";
            this.cbxQuad.Size = new System.Drawing.Size(170, 20);
            this.cbxQuad.Text = "Quads";
            this.groupBox1.Controls.Add(this.cbxQuad);
            // 
            // gbxCreatMethods
            // 
            this.gbxCreatMethods.Location = new System.Drawing.Point(4, 132);
            this.gbxCreatMethods.Name = "gbxCreatMethods";
            this.gbxCreatMethods.Size = new System.Drawing.Size(184, 118);
            this.gbxParams.Controls.Add(this.gbxCreatMethods);
            // 
            // rdbClick
            // 
            this.rdbClick.Location = new System.Drawing.Point(6, 14);
            this.rdbClick.Name = "rdbClick";
            this.rdbClick.Size = new System.Drawing.Size(80, 20);
            this.rdbClick.Checked = true;
            this.rdbClick.Text = "Click";
            this.gbxCreatMethods.Controls.Add(this.rdbClick);
            // 
            // rdbDrop
            // 
            this.rdbDrop.Location = new System.Drawing.Point(90, 14);
            this.rdbDrop.Name = "rdbDrop";
            this.rdbDrop.Size = new System.Drawing.Size(80, 20);
            this.rdbDrop.Text = "Drop";
            this.gbxCreatMethods.Controls.Add(this.rdbDrop);
            // 
            // cbxUsingSnapNormal
            // 
            this.cbxUsingSnapNormal.Location = new System.Drawing.Point(6, 36);
            this.cbxUsingSnapNormal.Name = "cbxUsingSnapNormal";
            this.cbxUsingSnapNormal.Size = new System.Drawing.Size(170, 20);
            this.cbxUsingSnapNormal.Text = "Use snap normal";
            this.gbxCreatMethods.Controls.Add(this.cbxUsingSnapNormal);
            // 
            // cbxOrganic
            // 
            this.cbxOrganic.Location = new System.Drawing.Point(6, 58);
            this.cbxOrganic.Name = "cbxOrganic";
            this.cbxOrganic.Size = new System.Drawing.Size(170, 20);
            this.cbxOrganic.Text = "Hard edges";
            this.gbxCreatMethods.Controls.Add(this.cbxOrganic);
            // 
            // cbxCreate
            // 
            this.cbxCreate.Location = new System.Drawing.Point(6, 84);
            this.cbxCreate.Name = "cbxCreate";
            this.cbxCreate.Size = new System.Drawing.Size(84, 26);
            this.cbxCreate.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCreate.Text = "Create";
            this.cbxCreate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.gbxCreatMethods.Controls.Add(this.cbxCreate);
            // 
            // cbxReset
            // 
            this.cbxReset.Location = new System.Drawing.Point(94, 84);
            this.cbxReset.Name = "cbxReset";
            this.cbxReset.Size = new System.Drawing.Size(84, 26);
            this.cbxReset.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxReset.Text = "Reset";
            this.cbxReset.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.gbxCreatMethods.Controls.Add(this.cbxReset);
            this.cbxReset.Click += new System.EventHandler(this.cbxReset_Click);
            // 
            // gbxFacingOptions
            // 
            this.gbxFacingOptions.Location = new System.Drawing.Point(4, 256);
            this.gbxFacingOptions.Name = "gbxFacingOptions";
            this.gbxFacingOptions.Size = new System.Drawing.Size(184, 40);
            this.gbxParams.Controls.Add(this.gbxFacingOptions);
            // 
            // rdbX
            // 
            this.rdbX.Location = new System.Drawing.Point(8, 14);
            this.rdbX.Name = "rdbX";
            this.rdbX.Size = new System.Drawing.Size(52, 20);
            this.rdbX.Text = "X";
            this.gbxFacingOptions.Controls.Add(this.rdbX);
            this.rdbX.CheckedChanged += new System.EventHandler(this.rdbFacing_CheckedChanged);
            // 
            // rdbY
            // 
            this.rdbY.Location = new System.Drawing.Point(66, 14);
            this.rdbY.Name = "rdbY";
            this.rdbY.Size = new System.Drawing.Size(52, 20);
            this.rdbY.Checked = true;
            this.rdbY.Text = "Y";
            this.gbxFacingOptions.Controls.Add(this.rdbY);
            this.rdbY.CheckedChanged += new System.EventHandler(this.rdbFacing_CheckedChanged);
            // 
            // rdbZ
            // 
            this.rdbZ.Location = new System.Drawing.Point(124, 14);
            this.rdbZ.Name = "rdbZ";
            this.rdbZ.Size = new System.Drawing.Size(52, 20);
            this.rdbZ.Text = "Z";
            this.gbxFacingOptions.Controls.Add(this.rdbZ);
            this.rdbZ.CheckedChanged += new System.EventHandler(this.rdbFacing_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(4, 302);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(184, 106);
            this.groupBox2.Text = "Create at";
            this.gbxParams.Controls.Add(this.groupBox2);
            // 
            // rdbOrigin
            // 
            this.rdbOrigin.Location = new System.Drawing.Point(8, 18);
            this.rdbOrigin.Name = "rdbOrigin";
            this.rdbOrigin.Size = new System.Drawing.Size(170, 20);
            this.rdbOrigin.Checked = true;
            this.rdbOrigin.Text = "Origin";
            this.groupBox2.Controls.Add(this.rdbOrigin);
            // 
            // rdbSelection
            // 
            this.rdbSelection.Location = new System.Drawing.Point(8, 39);
            this.rdbSelection.Name = "rdbSelection";
            this.rdbSelection.Size = new System.Drawing.Size(170, 20);
            this.rdbSelection.Text = "Selected objects";
            this.groupBox2.Controls.Add(this.rdbSelection);
            // 
            // rdbSelectionWorld
            // 
            this.rdbSelectionWorld.Location = new System.Drawing.Point(8, 60);
            this.rdbSelectionWorld.Name = "rdbSelectionWorld";
            this.rdbSelectionWorld.Size = new System.Drawing.Size(170, 20);
            this.rdbSelectionWorld.Text = "Selected objects (world)";
            this.groupBox2.Controls.Add(this.rdbSelectionWorld);
            // 
            // rdbSubobjectSelection
            // 
            this.rdbSubobjectSelection.Location = new System.Drawing.Point(8, 81);
            this.rdbSubobjectSelection.Name = "rdbSubobjectSelection";
            this.rdbSubobjectSelection.Size = new System.Drawing.Size(170, 20);
            this.rdbSubobjectSelection.Text = "Selected subobjects";
            this.groupBox2.Controls.Add(this.rdbSubobjectSelection);
            this.gbxParams.Location = new System.Drawing.Point(0, 0);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new System.Drawing.Size(192, 414);
            this.gbxParams.TabStop = false;
            // 
            // NGonParamControl
            // 
            this.Controls.Add(this.gbxParams);
            this.Name = "NGonParamControl";
            this.Size = new System.Drawing.Size(192, 414);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
