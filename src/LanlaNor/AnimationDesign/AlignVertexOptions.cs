/*
 * Dialog for vertex-aligning options: world or local space, which of the X, Y and Z axes to align,
 * and whether each axis is reversed. Static fields carry the last choices from one instance to the
 * next. The constructor copies them into the controls, and the Closing handler writes the controls
 * back to them. While the form's controls exist, the public properties read the controls directly
 * so the caller can query the result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SlimDX;
using vector = SlimDX.Vector3;

namespace LanlaNor.AnimationDesign
{
    public class AlignVertexOptions : LanlaNor.FrontOperationForm
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdbLocalSpace;
        private System.Windows.Forms.RadioButton rdbWorldSpace;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox cbxX;
        private System.Windows.Forms.CheckBox cbxXReverse;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox cbxYReverse;
        private System.Windows.Forms.CheckBox cbxY;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox cbxZReverse;
        private System.Windows.Forms.CheckBox cbxZ;

        /// <summary>
        /// Shared by every instance, so a new dialog opens with the previous dialog's choices. The
        /// defaults are world space, all three axes, and no reversal.
        /// </summary>
        static bool AlignInWorldSpaceStatic = true;
        static bool AlignInXAxisStatic = true;
        static bool AlignInYAxisStatic = true;
        static bool AlignInZAxisStatic = true;
        static bool AlignInXReverseStatic = false;
        static bool AlignInYReverseStatic = false;
        static bool AlignInZReverseStatic = false;

        /// <summary>
        /// These read the live controls, not the static fields.
        /// </summary>
        public bool AlignInWorldSpace { get { return rdbWorldSpace.Checked; } }
        public bool AlignInXAxis { get { return cbxX.Checked; } }
        public bool AlignInYAxis { get { return cbxY.Checked; } }
        public bool AlignInZAxis { get { return cbxZ.Checked; } }
        public bool AlignInXReverse { get { return cbxXReverse.Checked; } }
        public bool AlignInYReverse { get { return cbxYReverse.Checked; } }
        public bool AlignInZReverse { get { return cbxZReverse.Checked; } }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public AlignVertexOptions(LanlaNor.BaseGraphicWindow graphicWindow, LanlaNor.FrontOperationForm parentForm) : base(graphicWindow, parentForm)
        {
            // Must run first, because the controls are null until the designer method creates
            // them.
            InitializeComponent();
            if (AlignInWorldSpaceStatic)
            {
                rdbWorldSpace.Checked = true;
            }
            else
            { 
                // The designer checks the world-space radio button. Both radio buttons sit in the
                // same group box, so checking local space here clears world space.
                rdbLocalSpace.Checked = true;
            }
            cbxX.Checked = AlignInXAxisStatic;
            cbxY.Checked = AlignInYAxisStatic;
            cbxZ.Checked = AlignInZAxisStatic;
            cbxXReverse.Checked = AlignInXReverseStatic;
            cbxYReverse.Checked = AlignInYReverseStatic;
            cbxZReverse.Checked = AlignInZReverseStatic;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.rdbLocalSpace = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cbxZReverse = new System.Windows.Forms.CheckBox();
            this.cbxZ = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cbxYReverse = new System.Windows.Forms.CheckBox();
            this.cbxY = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbxXReverse = new System.Windows.Forms.CheckBox();
            this.cbxX = new System.Windows.Forms.CheckBox();
            this.rdbWorldSpace = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(102, 189);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // rdbLocalSpace
            // 
            this.rdbLocalSpace.Location = new System.Drawing.Point(144, 24);
            this.rdbLocalSpace.Name = "rdbLocalSpace";
            this.rdbLocalSpace.Size = new System.Drawing.Size(124, 16);
            this.rdbLocalSpace.TabIndex = 80;
            this.rdbLocalSpace.Text = "Align in local apace";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox4);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.rdbWorldSpace);
            this.groupBox1.Controls.Add(this.rdbLocalSpace);
            this.groupBox1.Location = new System.Drawing.Point(4, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(278, 179);
            this.groupBox1.TabIndex = 83;
            this.groupBox1.TabStop = false;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cbxZReverse);
            this.groupBox4.Controls.Add(this.cbxZ);
            this.groupBox4.Location = new System.Drawing.Point(24, 128);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(216, 40);
            this.groupBox4.TabIndex = 84;
            this.groupBox4.TabStop = false;
            // 
            // cbxZReverse
            // 
            this.cbxZReverse.Location = new System.Drawing.Point(122, 16);
            this.cbxZReverse.Name = "cbxZReverse";
            this.cbxZReverse.Size = new System.Drawing.Size(86, 16);
            this.cbxZReverse.TabIndex = 1;
            this.cbxZReverse.Text = "Reverse";
            // 
            // cbxZ
            // 
            this.cbxZ.Checked = true;
            this.cbxZ.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxZ.Location = new System.Drawing.Point(16, 16);
            this.cbxZ.Name = "cbxZ";
            this.cbxZ.Size = new System.Drawing.Size(96, 16);
            this.cbxZ.TabIndex = 0;
            this.cbxZ.Text = "Align in Z axis";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cbxYReverse);
            this.groupBox3.Controls.Add(this.cbxY);
            this.groupBox3.Location = new System.Drawing.Point(24, 88);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(216, 40);
            this.groupBox3.TabIndex = 83;
            this.groupBox3.TabStop = false;
            // 
            // cbxYReverse
            // 
            this.cbxYReverse.Location = new System.Drawing.Point(122, 16);
            this.cbxYReverse.Name = "cbxYReverse";
            this.cbxYReverse.Size = new System.Drawing.Size(86, 16);
            this.cbxYReverse.TabIndex = 1;
            this.cbxYReverse.Text = "Reverse";
            // 
            // cbxY
            // 
            this.cbxY.Checked = true;
            this.cbxY.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxY.Location = new System.Drawing.Point(16, 16);
            this.cbxY.Name = "cbxY";
            this.cbxY.Size = new System.Drawing.Size(96, 16);
            this.cbxY.TabIndex = 0;
            this.cbxY.Text = "Align in Y axis";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbxXReverse);
            this.groupBox2.Controls.Add(this.cbxX);
            this.groupBox2.Location = new System.Drawing.Point(24, 48);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(216, 40);
            this.groupBox2.TabIndex = 82;
            this.groupBox2.TabStop = false;
            // 
            // cbxXReverse
            // 
            this.cbxXReverse.Location = new System.Drawing.Point(122, 16);
            this.cbxXReverse.Name = "cbxXReverse";
            this.cbxXReverse.Size = new System.Drawing.Size(86, 16);
            this.cbxXReverse.TabIndex = 1;
            this.cbxXReverse.Text = "Reverse";
            // 
            // cbxX
            // 
            this.cbxX.Checked = true;
            this.cbxX.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxX.Location = new System.Drawing.Point(16, 16);
            this.cbxX.Name = "cbxX";
            this.cbxX.Size = new System.Drawing.Size(96, 16);
            this.cbxX.TabIndex = 0;
            this.cbxX.Text = "Align in X axis";
            // 
            // rdbWorldSpace
            // 
            this.rdbWorldSpace.Checked = true;
            this.rdbWorldSpace.Location = new System.Drawing.Point(15, 24);
            this.rdbWorldSpace.Name = "rdbWorldSpace";
            this.rdbWorldSpace.Size = new System.Drawing.Size(124, 16);
            this.rdbWorldSpace.TabIndex = 81;
            this.rdbWorldSpace.TabStop = true;
            this.rdbWorldSpace.Text = "Align in world apace";
            // 
            // AlignVertexOptions
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(285, 221);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "AlignVertexOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "  Please select vertex aligning options";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.AlignVertexOptions_Closing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The double cast needs graphicWindow.mainForm to be an AnimationDesignForm that is also a
        /// GraphicForm, or it throws InvalidCastException.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            ((GraphicForm)(AnimationDesignForm)graphicWindow.mainForm).ClearKeysStatus();
            this.DialogResult = DialogResult.OK;
        }

        private void AlignVertexOptions_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Saved on every close, not just after OK, so choices made before the dialog was
            // closed another way also persist.
            AlignInWorldSpaceStatic = rdbWorldSpace.Checked;
            AlignInXAxisStatic = cbxX.Checked;
            AlignInYAxisStatic= cbxY.Checked;
            AlignInZAxisStatic = cbxZ.Checked;
            AlignInXReverseStatic = cbxXReverse.Checked;
            AlignInYReverseStatic = cbxYReverse.Checked;
            AlignInZReverseStatic = cbxZReverse.Checked;

            ((AbstractGraphicWindow)graphicWindow).cursorClerk.PerformMouseUpToClearFlags();
        }
    }
}
