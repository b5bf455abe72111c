/*
 * Builds a hidden panel with two numeric scale fields, two check boxes and three buttons in a
 * group box, and wires none of their events itself. The constructor only lays out the controls,
 * keeps the main form and parent panel, and registers the panel with the main form.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the bone scale tool: the scale of the selected bone's thickness and
    /// length, whether child bones follow and the mesh stays, and the normalize and reset
    /// buttons. BoneScaleOp reads and handles it.
    /// </summary>
    public class BoneScaleCtrl : System.Windows.Forms.UserControl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        /// <summary>
        /// Both scale fields take 0.001 to 100 in steps of 0.01, show three decimals and start at
        /// 1. The decimal arrays carry the scale in their last element, so 131072 means two decimal
        /// places and 196608 means three.
        /// </summary>
        public System.Windows.Forms.NumericUpDown nudBoneScale;
        public System.Windows.Forms.NumericUpDown nudBoneScaleLength;
        public System.Windows.Forms.CheckBox cbxScaleBoneAffectChildBones;
        public System.Windows.Forms.CheckBox cbxLockMesh;
        public System.Windows.Forms.Button cbxNormalize;
        public System.Windows.Forms.Button cbxNormalizeAll;
        public System.Windows.Forms.Button cbxResetAll;
        private System.Windows.Forms.Label lblScale;
        private System.Windows.Forms.Label lblLength;
        private AnimationDesignForm mainForm;
        private BoneModControl parent;
        private System.ComponentModel.IContainer components = null;

        public BoneScaleCtrl(AnimationDesignForm mainForm, BoneModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.parent = parent;
            this.mainForm.SetShiftFocusControl(this);
            this.Visible = false;
        }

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
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.lblScale = new System.Windows.Forms.Label();
            this.nudBoneScale = new System.Windows.Forms.NumericUpDown();
            this.lblLength = new System.Windows.Forms.Label();
            this.nudBoneScaleLength = new System.Windows.Forms.NumericUpDown();
            this.cbxScaleBoneAffectChildBones = new System.Windows.Forms.CheckBox();
            this.cbxLockMesh = new System.Windows.Forms.CheckBox();
            this.cbxNormalize = new System.Windows.Forms.Button();
            this.cbxNormalizeAll = new System.Windows.Forms.Button();
            this.cbxResetAll = new System.Windows.Forms.Button();
            this.gbxMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBoneScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBoneScaleLength)).BeginInit();
            this.SuspendLayout();
            // 
            // lblScale
            // 
            this.lblScale.Location = new System.Drawing.Point(8, 18);
            this.lblScale.Name = "lblScale";
            this.lblScale.Size = new System.Drawing.Size(80, 18);
            this.lblScale.Text = "Scale";
            // 
            // nudBoneScale
            // 
            this.nudBoneScale.DecimalPlaces = 3;
            this.nudBoneScale.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nudBoneScale.Location = new System.Drawing.Point(96, 16);
            this.nudBoneScale.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudBoneScale.Minimum = new decimal(new int[] { 1, 0, 0, 196608 });
            this.nudBoneScale.Name = "nudBoneScale";
            this.nudBoneScale.Size = new System.Drawing.Size(88, 20);
            this.nudBoneScale.TabIndex = 0;
            this.nudBoneScale.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblLength
            // 
            this.lblLength.Location = new System.Drawing.Point(8, 44);
            this.lblLength.Name = "lblLength";
            this.lblLength.Size = new System.Drawing.Size(80, 18);
            this.lblLength.Text = "Length scale";
            // 
            // nudBoneScaleLength
            // 
            this.nudBoneScaleLength.DecimalPlaces = 3;
            this.nudBoneScaleLength.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nudBoneScaleLength.Location = new System.Drawing.Point(96, 42);
            this.nudBoneScaleLength.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudBoneScaleLength.Minimum = new decimal(new int[] { 1, 0, 0, 196608 });
            this.nudBoneScaleLength.Name = "nudBoneScaleLength";
            this.nudBoneScaleLength.Size = new System.Drawing.Size(88, 20);
            this.nudBoneScaleLength.TabIndex = 1;
            this.nudBoneScaleLength.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // cbxScaleBoneAffectChildBones
            // 
            this.cbxScaleBoneAffectChildBones.Location = new System.Drawing.Point(8, 70);
            this.cbxScaleBoneAffectChildBones.Name = "cbxScaleBoneAffectChildBones";
            this.cbxScaleBoneAffectChildBones.Size = new System.Drawing.Size(176, 20);
            this.cbxScaleBoneAffectChildBones.TabIndex = 2;
            this.cbxScaleBoneAffectChildBones.Text = "Affect child bones";
            // 
            // cbxLockMesh
            // 
            this.cbxLockMesh.Location = new System.Drawing.Point(8, 92);
            this.cbxLockMesh.Name = "cbxLockMesh";
            this.cbxLockMesh.Size = new System.Drawing.Size(176, 20);
            this.cbxLockMesh.TabIndex = 3;
            this.cbxLockMesh.Text = "Lock mesh";
            // 
            // cbxNormalize
            // 
            this.cbxNormalize.Location = new System.Drawing.Point(8, 118);
            this.cbxNormalize.Name = "cbxNormalize";
            this.cbxNormalize.Size = new System.Drawing.Size(84, 22);
            this.cbxNormalize.TabIndex = 4;
            this.cbxNormalize.Text = "Normalize";
            // 
            // cbxNormalizeAll
            // 
            this.cbxNormalizeAll.Location = new System.Drawing.Point(100, 118);
            this.cbxNormalizeAll.Name = "cbxNormalizeAll";
            this.cbxNormalizeAll.Size = new System.Drawing.Size(84, 22);
            this.cbxNormalizeAll.TabIndex = 5;
            this.cbxNormalizeAll.Text = "Normalize All";
            // 
            // cbxResetAll
            // 
            this.cbxResetAll.Location = new System.Drawing.Point(100, 144);
            this.cbxResetAll.Name = "cbxResetAll";
            this.cbxResetAll.Size = new System.Drawing.Size(84, 22);
            this.cbxResetAll.TabIndex = 6;
            this.cbxResetAll.Text = "Reset All";
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblScale, this.nudBoneScale, this.lblLength, this.nudBoneScaleLength, this.cbxScaleBoneAffectChildBones, this.cbxLockMesh, this.cbxNormalize, this.cbxNormalizeAll, this.cbxResetAll });
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 176);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // BoneScaleCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "BoneScaleCtrl";
            this.Size = new System.Drawing.Size(192, 176);
            ((System.ComponentModel.ISupportInitialize)(this.nudBoneScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBoneScaleLength)).EndInit();
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
