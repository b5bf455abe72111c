/*
 * Asks which direction to use when flattening onto three points and returns the answer through
 * five public flags. Each button handler writes all five flags, one true and four false, then sets
 * DialogResult to OK so a modal caller resumes and reads the true flag. The form keeps its fixed
 * tool window close box and has no cancel button. Closing the form that way leaves DialogResult as
 * Cancel and the flags at their earlier values, which are all false on a fresh instance.
 */
using LanlaNor;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public class FlattenOn3PointsOptions : FrontOperationForm
    {
        public bool normalDir;

        public bool edgeDir;

        public bool manipulatorX;

        public bool manipulatorY;

        public bool manipulatorZ;

        private Button btnNormal;

        private Button btnEdge;

        private Button btnX;

        private Button btnY;

        private Button btnZ;

        private System.ComponentModel.Container components = null;

        public FlattenOn3PointsOptions(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) : base(graphicWindow, parentForm)
        {
            // Runs first because the button fields stay null until InitializeComponent creates
            // them.
            this.InitializeComponent();
            CheckBoxTwin.Create(new Control[]
            {
            this.btnEdge,
            this.btnNormal,
            this.btnX,
            this.btnY,
            this.btnZ
            });
            // Called after the controls exist. The ScaleUI override below does nothing, so any
            // scaling here comes from the base class.
            base.ScaleUI_Core();
        }

        protected override void ScaleUI()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnNormal = new System.Windows.Forms.Button();
            this.btnEdge = new System.Windows.Forms.Button();
            this.btnX = new System.Windows.Forms.Button();
            this.btnY = new System.Windows.Forms.Button();
            this.btnZ = new System.Windows.Forms.Button();
            base.SuspendLayout();
            //
            // btnNormal
            // 
            this.btnNormal.Location = new System.Drawing.Point(14, 14);
            this.btnNormal.Name = "btnNormal";
            this.btnNormal.Size = new System.Drawing.Size(266, 26);
            this.btnNormal.TabIndex = 3;
            this.btnNormal.Text = "Normal Of The 3-Points-Plane";
            this.btnNormal.UseVisualStyleBackColor = true;
            this.btnNormal.Click += new System.EventHandler(this.btnNormal_Click);
            //
            // btnEdge
            // 
            this.btnEdge.Location = new System.Drawing.Point(14, 62);
            this.btnEdge.Name = "btnEdge";
            this.btnEdge.Size = new System.Drawing.Size(266, 27);
            this.btnEdge.TabIndex = 4;
            this.btnEdge.Text = "Unselected Edge";
            this.btnEdge.UseVisualStyleBackColor = true;
            this.btnEdge.Click += new System.EventHandler(this.btnEdge_Click);
            //
            // btnX
            // 
            this.btnX.Location = new System.Drawing.Point(14, 108);
            this.btnX.Name = "btnX";
            this.btnX.Size = new System.Drawing.Size(266, 27);
            this.btnX.TabIndex = 5;
            this.btnX.Text = "Manipulator X Axis";
            this.btnX.UseVisualStyleBackColor = true;
            this.btnX.Click += new System.EventHandler(this.btnX_Click);
            //
            // btnY
            // 
            this.btnY.Location = new System.Drawing.Point(14, 142);
            this.btnY.Name = "btnY";
            this.btnY.Size = new System.Drawing.Size(266, 26);
            this.btnY.TabIndex = 6;
            this.btnY.Text = "Manipulator Y Axis";
            this.btnY.UseVisualStyleBackColor = true;
            this.btnY.Click += new System.EventHandler(this.btnY_Click);
            //
            // btnZ
            // 
            this.btnZ.Location = new System.Drawing.Point(14, 175);
            this.btnZ.Name = "btnZ";
            this.btnZ.Size = new System.Drawing.Size(266, 27);
            this.btnZ.TabIndex = 7;
            this.btnZ.Text = "Manipulator Z Axis";
            this.btnZ.UseVisualStyleBackColor = true;
            this.btnZ.Click += new System.EventHandler(this.btnZ_Click);
            //
            // FlattenOn3PointsOptions
            // 
            this.ClientSize = new System.Drawing.Size(292, 214);
            this.Controls.Add(this.btnZ);
            this.Controls.Add(this.btnY);
            this.Controls.Add(this.btnX);
            this.Controls.Add(this.btnEdge);
            this.Controls.Add(this.btnNormal);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FlattenOn3PointsOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Flatten To 3 Points Direction Options";
            this.ResumeLayout(false);
        }

        private void btnNormal_Click(object sender, EventArgs e)
        {
            // Every flag is written, not only this one, so exactly one stays true even when the
            // same instance is shown again after an earlier choice.
            this.normalDir = true;
            this.edgeDir = false;
            this.manipulatorX = false;
            this.manipulatorY = false;
            this.manipulatorZ = false;
            base.DialogResult = DialogResult.OK;
        }

        private void btnEdge_Click(object sender, EventArgs e)
        {
            this.normalDir = false;
            this.edgeDir = true;
            this.manipulatorX = false;
            this.manipulatorY = false;
            this.manipulatorZ = false;
            base.DialogResult = DialogResult.OK;
        }

        private void btnX_Click(object sender, EventArgs e)
        {
            this.normalDir = false;
            this.edgeDir = false;
            this.manipulatorX = true;
            this.manipulatorY = false;
            this.manipulatorZ = false;
            base.DialogResult = DialogResult.OK;
        }

        private void btnY_Click(object sender, EventArgs e)
        {
            this.normalDir = false;
            this.edgeDir = false;
            this.manipulatorX = false;
            this.manipulatorY = true;
            this.manipulatorZ = false;
            base.DialogResult = DialogResult.OK;
        }

        private void btnZ_Click(object sender, EventArgs e)
        {
            this.normalDir = false;
            this.edgeDir = false;
            this.manipulatorX = false;
            this.manipulatorY = false;
            this.manipulatorZ = true;
            base.DialogResult = DialogResult.OK;
        }
    }
}
