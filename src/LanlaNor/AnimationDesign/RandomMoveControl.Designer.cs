namespace LanlaNor.AnimationDesign
{
    partial class RandomMoveControl
    {
        private System.ComponentModel.IContainer components = null;

        public System.Windows.Forms.GroupBox gbxParams;
        public System.Windows.Forms.CheckBox cbxExcludeOpenEdges;
        public System.Windows.Forms.CheckBox cbxZ;
        public System.Windows.Forms.CheckBox cbxY;
        public System.Windows.Forms.CheckBox cbxX;
        public System.Windows.Forms.Button btnGenerate;
        private System.Windows.Forms.PictureBox ctrlScaleRadius;
        private System.Windows.Forms.TextBox txtRadius;
        private System.Windows.Forms.Label lblMaxAmount;
        private System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.RadioButton rdbNegative;
        public System.Windows.Forms.RadioButton rdbPositive;
        public System.Windows.Forms.RadioButton rdbBoth;
        public System.Windows.Forms.RadioButton rdbManipulatorSpace;
        public System.Windows.Forms.RadioButton rdbVertexNormal;
        public System.Windows.Forms.CheckBox cbxEnabled;
        public System.Windows.Forms.RadioButton rdbVertexNormalPlane;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RandomMoveControl));
            this.gbxParams = new System.Windows.Forms.GroupBox();
            this.rdbVertexNormalPlane = new System.Windows.Forms.RadioButton();
            this.cbxEnabled = new System.Windows.Forms.CheckBox();
            this.rdbManipulatorSpace = new System.Windows.Forms.RadioButton();
            this.rdbVertexNormal = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbNegative = new System.Windows.Forms.RadioButton();
            this.rdbPositive = new System.Windows.Forms.RadioButton();
            this.rdbBoth = new System.Windows.Forms.RadioButton();
            this.ctrlScaleRadius = new System.Windows.Forms.PictureBox();
            this.txtRadius = new System.Windows.Forms.TextBox();
            this.lblMaxAmount = new System.Windows.Forms.Label();
            this.btnGenerate = new System.Windows.Forms.Button();
            this.cbxZ = new System.Windows.Forms.CheckBox();
            this.cbxY = new System.Windows.Forms.CheckBox();
            this.cbxX = new System.Windows.Forms.CheckBox();
            this.cbxExcludeOpenEdges = new System.Windows.Forms.CheckBox();
            this.gbxParams.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadius)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxParams
            // 
            this.gbxParams.Controls.Add(this.rdbVertexNormalPlane);
            this.gbxParams.Controls.Add(this.cbxEnabled);
            this.gbxParams.Controls.Add(this.rdbManipulatorSpace);
            this.gbxParams.Controls.Add(this.rdbVertexNormal);
            this.gbxParams.Controls.Add(this.groupBox1);
            this.gbxParams.Controls.Add(this.ctrlScaleRadius);
            this.gbxParams.Controls.Add(this.txtRadius);
            this.gbxParams.Controls.Add(this.lblMaxAmount);
            this.gbxParams.Controls.Add(this.btnGenerate);
            this.gbxParams.Controls.Add(this.cbxZ);
            this.gbxParams.Controls.Add(this.cbxY);
            this.gbxParams.Controls.Add(this.cbxX);
            this.gbxParams.Controls.Add(this.cbxExcludeOpenEdges);
            this.gbxParams.Location = new System.Drawing.Point(0, 0);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new System.Drawing.Size(200, 316);
            this.gbxParams.TabIndex = 10;
            this.gbxParams.TabStop = false;
            // 
            // rdbVertexNormalPlane
            // 
            this.rdbVertexNormalPlane.Location = new System.Drawing.Point(8, 153);
            this.rdbVertexNormalPlane.Name = "rdbVertexNormalPlane";
            this.rdbVertexNormalPlane.Size = new System.Drawing.Size(118, 17);
            this.rdbVertexNormalPlane.TabIndex = 168;
            this.rdbVertexNormalPlane.Text = "Vertex normal plane";
            this.rdbVertexNormalPlane.UseVisualStyleBackColor = true;
            // 
            // cbxEnabled
            // 
            this.cbxEnabled.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEnabled.Checked = true;
            this.cbxEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxEnabled.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEnabled.Location = new System.Drawing.Point(40, 226);
            this.cbxEnabled.Name = "cbxEnabled";
            this.cbxEnabled.Size = new System.Drawing.Size(88, 23);
            this.cbxEnabled.TabIndex = 167;
            this.cbxEnabled.Text = "Enabled";
            this.cbxEnabled.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxEnabled.Visible = false;
            this.cbxEnabled.CheckedChanged += new System.EventHandler(this.cbxEnabled_CheckedChanged);
            // 
            // rdbManipulatorSpace
            // 
            this.rdbManipulatorSpace.Checked = true;
            this.rdbManipulatorSpace.Location = new System.Drawing.Point(8, 87);
            this.rdbManipulatorSpace.Name = "rdbManipulatorSpace";
            this.rdbManipulatorSpace.Size = new System.Drawing.Size(112, 17);
            this.rdbManipulatorSpace.TabIndex = 165;
            this.rdbManipulatorSpace.TabStop = true;
            this.rdbManipulatorSpace.Text = "Manipulator space";
            this.rdbManipulatorSpace.UseVisualStyleBackColor = true;
            // 
            // rdbVertexNormal
            // 
            this.rdbVertexNormal.Location = new System.Drawing.Point(8, 130);
            this.rdbVertexNormal.Name = "rdbVertexNormal";
            this.rdbVertexNormal.Size = new System.Drawing.Size(89, 17);
            this.rdbVertexNormal.TabIndex = 164;
            this.rdbVertexNormal.Text = "Vertex normal";
            this.rdbVertexNormal.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbNegative);
            this.groupBox1.Controls.Add(this.rdbPositive);
            this.groupBox1.Controls.Add(this.rdbBoth);
            this.groupBox1.Location = new System.Drawing.Point(4, 34);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(193, 41);
            this.groupBox1.TabIndex = 163;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Side Constraint";
            // 
            // rdbNegative
            // 
            this.rdbNegative.Location = new System.Drawing.Point(121, 16);
            this.rdbNegative.Name = "rdbNegative";
            this.rdbNegative.Size = new System.Drawing.Size(68, 17);
            this.rdbNegative.TabIndex = 2;
            this.rdbNegative.Text = "Negative";
            this.rdbNegative.UseVisualStyleBackColor = true;
            // 
            // rdbPositive
            // 
            this.rdbPositive.Location = new System.Drawing.Point(55, 16);
            this.rdbPositive.Name = "rdbPositive";
            this.rdbPositive.Size = new System.Drawing.Size(62, 17);
            this.rdbPositive.TabIndex = 1;
            this.rdbPositive.Text = "Positive";
            this.rdbPositive.UseVisualStyleBackColor = true;
            // 
            // rdbBoth
            // 
            this.rdbBoth.Checked = true;
            this.rdbBoth.Location = new System.Drawing.Point(4, 16);
            this.rdbBoth.Name = "rdbBoth";
            this.rdbBoth.Size = new System.Drawing.Size(47, 17);
            this.rdbBoth.TabIndex = 0;
            this.rdbBoth.TabStop = true;
            this.rdbBoth.Text = "Both";
            this.rdbBoth.UseVisualStyleBackColor = true;
            // 
            // ctrlScaleRadius
            // 
            this.ctrlScaleRadius.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleRadius.Image")));
            this.ctrlScaleRadius.Location = new System.Drawing.Point(156, 189);
            this.ctrlScaleRadius.Name = "ctrlScaleRadius";
            this.ctrlScaleRadius.Size = new System.Drawing.Size(16, 20);
            this.ctrlScaleRadius.TabIndex = 162;
            this.ctrlScaleRadius.TabStop = false;
            // 
            // txtRadius
            // 
            this.txtRadius.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius.Location = new System.Drawing.Point(60, 189);
            this.txtRadius.Name = "txtRadius";
            this.txtRadius.Size = new System.Drawing.Size(96, 20);
            this.txtRadius.TabIndex = 161;
            this.txtRadius.Text = "0";
            // 
            // lblMaxAmount
            // 
            this.lblMaxAmount.Location = new System.Drawing.Point(5, 189);
            this.lblMaxAmount.Name = "lblMaxAmount";
            this.lblMaxAmount.Size = new System.Drawing.Size(43, 13);
            this.lblMaxAmount.TabIndex = 160;
            this.lblMaxAmount.Text = "Amount";
            this.lblMaxAmount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnGenerate
            // 
            this.btnGenerate.Location = new System.Drawing.Point(40, 255);
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Size = new System.Drawing.Size(106, 23);
            this.btnGenerate.TabIndex = 15;
            this.btnGenerate.Text = "Generate";
            this.btnGenerate.UseVisualStyleBackColor = true;
            this.btnGenerate.Visible = false;
            // 
            // cbxZ
            // 
            this.cbxZ.Checked = true;
            this.cbxZ.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxZ.Location = new System.Drawing.Point(96, 107);
            this.cbxZ.Name = "cbxZ";
            this.cbxZ.Size = new System.Drawing.Size(30, 17);
            this.cbxZ.TabIndex = 14;
            this.cbxZ.Text = "Z";
            // 
            // cbxY
            // 
            this.cbxY.Checked = true;
            this.cbxY.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxY.Location = new System.Drawing.Point(60, 107);
            this.cbxY.Name = "cbxY";
            this.cbxY.Size = new System.Drawing.Size(30, 17);
            this.cbxY.TabIndex = 13;
            this.cbxY.Text = "Y";
            // 
            // cbxX
            // 
            this.cbxX.Checked = true;
            this.cbxX.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxX.Location = new System.Drawing.Point(24, 107);
            this.cbxX.Name = "cbxX";
            this.cbxX.Size = new System.Drawing.Size(30, 17);
            this.cbxX.TabIndex = 12;
            this.cbxX.Text = "X";
            // 
            // cbxExcludeOpenEdges
            // 
            this.cbxExcludeOpenEdges.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxExcludeOpenEdges.Location = new System.Drawing.Point(8, 11);
            this.cbxExcludeOpenEdges.Name = "cbxExcludeOpenEdges";
            this.cbxExcludeOpenEdges.Size = new System.Drawing.Size(155, 17);
            this.cbxExcludeOpenEdges.TabIndex = 11;
            this.cbxExcludeOpenEdges.Text = "Exclude open edge vertices";
            // 
            // RandomMoveControl
            // 
            this.Controls.Add(this.gbxParams);
            this.Name = "RandomMoveControl";
            this.Size = new System.Drawing.Size(200, 316);
            this.gbxParams.ResumeLayout(false);
            this.gbxParams.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadius)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
