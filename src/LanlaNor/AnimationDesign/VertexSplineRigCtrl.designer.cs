namespace LanlaNor.AnimationDesign
{
    partial class VertexSplineRigCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container(); 
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbxMaintainObjectLength = new System.Windows.Forms.CheckBox();
            this.gbxMode = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rdbVertexMode = new System.Windows.Forms.RadioButton();
            this.rdbObjectMode = new System.Windows.Forms.RadioButton();
            this.cbxMaintainOrientation = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.btnResetTransformRotate = new System.Windows.Forms.Button();
            this.cmbxPathCurve = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbxUseRotatedOrientation = new System.Windows.Forms.CheckBox();
            this.gbxAxisConstraint = new System.Windows.Forms.GroupBox();
            this.cbxInReverseDir = new System.Windows.Forms.CheckBox();
            this.rdbNone = new System.Windows.Forms.RadioButton();
            this.rdbY = new System.Windows.Forms.RadioButton();
            this.rdbZ = new System.Windows.Forms.RadioButton();
            this.rdbX = new System.Windows.Forms.RadioButton();
            this.btnExitSoftSelectionMode = new System.Windows.Forms.Button();
            this.btnResetTransformScale = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxMain.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gbxMode.SuspendLayout();
            this.panel2.SuspendLayout();
            this.gbxAxisConstraint.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.panel1);
            this.gbxMain.Controls.Add(this.btnExitSoftSelectionMode);
            this.gbxMain.Controls.Add(this.btnResetTransformScale); 
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 425);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false; 
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbxMaintainObjectLength);
            this.panel1.Controls.Add(this.gbxMode);
            this.panel1.Controls.Add(this.btnResetTransformRotate);
            this.panel1.Controls.Add(this.cmbxPathCurve);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.cbxUseRotatedOrientation);
            this.panel1.Controls.Add(this.gbxAxisConstraint);
            this.panel1.Location = new System.Drawing.Point(6, 13);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(182, 328);
            this.panel1.TabIndex = 159;
            // 
            // cbxMaintainObjectLength
            // 
            this.cbxMaintainObjectLength.Location = new System.Drawing.Point(17, 146);
            this.cbxMaintainObjectLength.Name = "cbxMaintainObjectLength";
            this.cbxMaintainObjectLength.Size = new System.Drawing.Size(130, 17);
            this.cbxMaintainObjectLength.TabIndex = 189;
            this.cbxMaintainObjectLength.Text = "Maintain object length";
            this.cbxMaintainObjectLength.UseVisualStyleBackColor = true;
            // 
            // gbxMode
            // 
            this.gbxMode.Controls.Add(this.panel2);
            this.gbxMode.Controls.Add(this.cbxMaintainOrientation);
            this.gbxMode.Controls.Add(this.checkBox1);
            this.gbxMode.Location = new System.Drawing.Point(2, 3);
            this.gbxMode.Name = "gbxMode";
            this.gbxMode.Size = new System.Drawing.Size(178, 75);
            this.gbxMode.TabIndex = 186;
            this.gbxMode.TabStop = false;
            this.gbxMode.Text = "Mode";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rdbVertexMode);
            this.panel2.Controls.Add(this.rdbObjectMode);  
            this.panel2.Enabled = false;  
            this.panel2.Location = new System.Drawing.Point(2, 17);
            this.panel2.Name = "panel2";    
            this.panel2.Size = new System.Drawing.Size(175, 29);
            this.panel2.TabIndex = 159;  
            // 
            // rdbVertexMode
            // 
            this.rdbVertexMode.Checked = true;            
            this.rdbVertexMode.Location = new System.Drawing.Point(26, 6);
            this.rdbVertexMode.Name = "rdbVertexMode";
            this.rdbVertexMode.Size = new System.Drawing.Size(55, 17);
            this.rdbVertexMode.TabIndex = 180;
            this.rdbVertexMode.TabStop = true;
            this.rdbVertexMode.Text = "Vertex";
            this.rdbVertexMode.CheckedChanged += new System.EventHandler(this.rdbObjectMode_CheckedChanged);
            // 
            // rdbObjectMode
            // 
            this.rdbObjectMode.Location = new System.Drawing.Point(98, 6);
            this.rdbObjectMode.Name = "rdbObjectMode";
            this.rdbObjectMode.Size = new System.Drawing.Size(56, 17);
            this.rdbObjectMode.TabIndex = 181;
            this.rdbObjectMode.Text = "Object";
            this.rdbObjectMode.CheckedChanged += new System.EventHandler(this.rdbObjectMode_CheckedChanged);
            // 
            // cbxMaintainOrientation
            // 
            this.cbxMaintainOrientation.Enabled = false;
            this.cbxMaintainOrientation.Location = new System.Drawing.Point(15, 52);
            this.cbxMaintainOrientation.Name = "cbxMaintainOrientation";
            this.cbxMaintainOrientation.Size = new System.Drawing.Size(118, 17);
            this.cbxMaintainOrientation.TabIndex = 185;
            this.cbxMaintainOrientation.Text = "Maintain orientation";
            this.cbxMaintainOrientation.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(15, 75);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(116, 17);
            this.checkBox1.TabIndex = 184;
            this.checkBox1.Text = "In reverse direction";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.Visible = false;
            // 
            // btnResetTransformRotate
            // 
            this.btnResetTransformRotate.FlatAppearance.BorderSize = 0;
            this.btnResetTransformRotate.Location = new System.Drawing.Point(2, 301);
            this.btnResetTransformRotate.Name = "btnResetTransformRotate";
            this.btnResetTransformRotate.Size = new System.Drawing.Size(178, 23);
            this.btnResetTransformRotate.TabIndex = 187;
            this.btnResetTransformRotate.Text = "Reset Curve Point Rotation";
            this.btnResetTransformRotate.UseVisualStyleBackColor = true;
            this.btnResetTransformRotate.EnabledChanged += new System.EventHandler(this.btnResetTransformRotate_EnabledChanged); 
            // 
            // cmbxPathCurve
            // 
            this.cmbxPathCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxPathCurve.Location = new System.Drawing.Point(2, 106);
            this.cmbxPathCurve.Name = "cmbxPathCurve";
            this.cmbxPathCurve.Size = new System.Drawing.Size(178, 21);
            this.cmbxPathCurve.TabIndex = 182;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(1, 87);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 16);
            this.label4.TabIndex = 183;
            this.label4.Text = "Path curve";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxUseRotatedOrientation
            // 
            this.cbxUseRotatedOrientation.Checked = true;
            this.cbxUseRotatedOrientation.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxUseRotatedOrientation.Location = new System.Drawing.Point(17, 164);
            this.cbxUseRotatedOrientation.Name = "cbxUseRotatedOrientation";
            this.cbxUseRotatedOrientation.Size = new System.Drawing.Size(154, 42);
            this.cbxUseRotatedOrientation.TabIndex = 184;
            this.cbxUseRotatedOrientation.Text = "Use rotated orienation for manipulator";
            this.cbxUseRotatedOrientation.UseVisualStyleBackColor = true; 
            // 
            // gbxAxisConstraint
            // 
            this.gbxAxisConstraint.Controls.Add(this.cbxInReverseDir);
            this.gbxAxisConstraint.Controls.Add(this.rdbNone);
            this.gbxAxisConstraint.Controls.Add(this.rdbY);
            this.gbxAxisConstraint.Controls.Add(this.rdbZ);
            this.gbxAxisConstraint.Controls.Add(this.rdbX);
            this.gbxAxisConstraint.Location = new System.Drawing.Point(2, 217);
            this.gbxAxisConstraint.Name = "gbxAxisConstraint";
            this.gbxAxisConstraint.Size = new System.Drawing.Size(178, 68);
            this.gbxAxisConstraint.TabIndex = 185;
            this.gbxAxisConstraint.TabStop = false;
            this.gbxAxisConstraint.Text = "Axis Constraint";
            // 
            // cbxInReverseDir
            // 
            this.cbxInReverseDir.Location = new System.Drawing.Point(15, 75);
            this.cbxInReverseDir.Name = "cbxInReverseDir";
            this.cbxInReverseDir.Size = new System.Drawing.Size(116, 17);
            this.cbxInReverseDir.TabIndex = 184;
            this.cbxInReverseDir.Text = "In reverse direction";
            this.cbxInReverseDir.UseVisualStyleBackColor = true;
            this.cbxInReverseDir.Visible = false;
            // 
            // rdbNone
            // 
            this.rdbNone.Checked = true;
            this.rdbNone.Location = new System.Drawing.Point(15, 42);
            this.rdbNone.Name = "rdbNone";
            this.rdbNone.Size = new System.Drawing.Size(51, 17);
            this.rdbNone.TabIndex = 183;
            this.rdbNone.TabStop = true;
            this.rdbNone.Text = "None";
            // 
            // rdbY
            // 
            this.rdbY.Location = new System.Drawing.Point(65, 19);
            this.rdbY.Name = "rdbY";
            this.rdbY.Size = new System.Drawing.Size(32, 17);
            this.rdbY.TabIndex = 181;
            this.rdbY.Text = "Y";
            // 
            // rdbZ
            // 
            this.rdbZ.Location = new System.Drawing.Point(115, 19);
            this.rdbZ.Name = "rdbZ";
            this.rdbZ.Size = new System.Drawing.Size(32, 17);
            this.rdbZ.TabIndex = 182;
            this.rdbZ.Text = "Z";
            // 
            // rdbX
            // 
            this.rdbX.Location = new System.Drawing.Point(15, 19);
            this.rdbX.Name = "rdbX";
            this.rdbX.Size = new System.Drawing.Size(32, 17);
            this.rdbX.TabIndex = 180;
            this.rdbX.Text = "X";
            // 
            // btnExitSoftSelectionMode
            // 
            this.btnExitSoftSelectionMode.FlatAppearance.BorderSize = 0;
            this.btnExitSoftSelectionMode.Location = new System.Drawing.Point(7, 377);
            this.btnExitSoftSelectionMode.Name = "btnExitSoftSelectionMode";
            this.btnExitSoftSelectionMode.Size = new System.Drawing.Size(178, 38);
            this.btnExitSoftSelectionMode.TabIndex = 188;
            this.btnExitSoftSelectionMode.Text = "Exit Soft Selection Mode";
            this.btnExitSoftSelectionMode.UseVisualStyleBackColor = true;
            this.btnExitSoftSelectionMode.EnabledChanged += new System.EventHandler(this.btnExitSoftSelectionMode_EnabledChanged);
            this.btnExitSoftSelectionMode.Click += new System.EventHandler(this.btnExitSoftSelectionMode_Click);
            // 
            // btnResetTransformScale
            // 
            this.btnResetTransformScale.FlatAppearance.BorderSize = 0;
            this.btnResetTransformScale.Location = new System.Drawing.Point(8, 342);
            this.btnResetTransformScale.Name = "btnResetTransformScale";
            this.btnResetTransformScale.Size = new System.Drawing.Size(178, 23);
            this.btnResetTransformScale.TabIndex = 159;
            this.btnResetTransformScale.Text = "Reset Curve Point Scaling";
            this.btnResetTransformScale.UseVisualStyleBackColor = true;
            this.btnResetTransformScale.EnabledChanged += new System.EventHandler(this.btnResetTransformScale_EnabledChanged);
            // 
            // VertexSplineRigCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "VertexSplineRigCtrl";
            this.Size = new System.Drawing.Size(192, 452);
            this.gbxMain.ResumeLayout(false);
            this.panel1.ResumeLayout(false); 
            this.gbxMode.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.gbxAxisConstraint.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.ComboBox cmbxPathCurve;
        private System.Windows.Forms.ToolTip toolTip1;
        public System.Windows.Forms.CheckBox cbxUseRotatedOrientation;
        private System.Windows.Forms.GroupBox gbxAxisConstraint;
        public System.Windows.Forms.RadioButton rdbNone;
        public System.Windows.Forms.RadioButton rdbY;
        public System.Windows.Forms.RadioButton rdbZ;
        public System.Windows.Forms.RadioButton rdbX;
        public System.Windows.Forms.CheckBox cbxInReverseDir;
        private System.Windows.Forms.GroupBox gbxMode;
        public System.Windows.Forms.CheckBox cbxMaintainOrientation;
        public System.Windows.Forms.CheckBox
        checkBox1;
        public System.Windows.Forms.RadioButton rdbObjectMode;
        public System.Windows.Forms.RadioButton rdbVertexMode;
        
        public System.Windows.Forms.Button btnResetTransformRotate;
        public System.Windows.Forms.Button btnResetTransformScale;
        public System.Windows.Forms.Button btnExitSoftSelectionMode;
        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.CheckBox cbxMaintainObjectLength;
        private System.Windows.Forms.Panel panel2;
    }
}
