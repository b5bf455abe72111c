/*
 * Builds a hidden panel for merging two meshes. A combo box chooses mesh A, a button-style check
 * box turns on picking of mesh B, and "Adapt A material" starts checked. A "Hide B" option sits in
 * a group, and both the option and the group start hidden. Toggling the pick check box first
 * passes the event to the form's shared sub-operation handler. It then disables the mesh A choice
 * while picking is on and enables it again when picking is off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public class ComponentMergeCtrl : System.Windows.Forms.UserControl
    {
        private AnimationDesignForm mainForm;
        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
        private ComponentModControl parent;
          public System.Windows.Forms.GroupBox gbxMain;
        public CheckBox cbxAdaptAMaterial;
        public System.Windows.Forms.CheckBox cbxHideB;
      /// <summary>
      /// Starts as null, and InitializeComponent replaces it and attaches its CheckedChanged
      /// handler.
      /// </summary>
      public System.Windows.Forms.CheckBox cbxPickB = null;
        private GroupBox groupBox1;
        private Label label1;
        public ComboBox cmbxComponentA;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ComponentMergeCtrl(AnimationDesignForm mainForm, ComponentModControl parent)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
          this.gbxMain = new System.Windows.Forms.GroupBox();
            this.cmbxComponentA = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxHideB = new System.Windows.Forms.CheckBox();
            this.cbxPickB = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxAdaptAMaterial = new System.Windows.Forms.CheckBox();
            this.gbxMain.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.cmbxComponentA);
            this.gbxMain.Controls.Add(this.groupBox1);
            this.gbxMain.Controls.Add(this.cbxPickB);
            this.gbxMain.Controls.Add(this.label1);
            this.gbxMain.Controls.Add(this.cbxAdaptAMaterial);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 316);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // cmbxComponentA
            // 
            this.cmbxComponentA.Location = new System.Drawing.Point(16, 40);
            this.cmbxComponentA.Name = "cmbxComponentA";
            this.cmbxComponentA.Size = new System.Drawing.Size(160, 21);
            this.cmbxComponentA.TabIndex = 163;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxHideB);
            this.groupBox1.Location = new System.Drawing.Point(16, 192);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(160, 88);
            this.groupBox1.TabIndex = 162;
            this.groupBox1.TabStop = false;
            this.groupBox1.Visible = false;
            // 
            // cbxHideB
            // 
            this.cbxHideB.Location = new System.Drawing.Point(16, 24);
            this.cbxHideB.Name = "cbxHideB";
            this.cbxHideB.Size = new System.Drawing.Size(72, 16);
            this.cbxHideB.TabIndex = 9;
            this.cbxHideB.Text = "Hide B";
            this.cbxHideB.Visible = false;
            // 
            // cbxPickB
            // 
            this.cbxPickB.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPickB.Location = new System.Drawing.Point(40, 104);
            this.cbxPickB.Name = "cbxPickB";
            this.cbxPickB.Size = new System.Drawing.Size(111, 24);
            this.cbxPickB.TabIndex = 161;
            this.cbxPickB.Text = "Pick Mesh B";
            this.cbxPickB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxPickB.CheckedChanged += new System.EventHandler(this.cbxPickB_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 16);
            this.label1.TabIndex = 10;
            this.label1.Text = "Mesh A";
            // 
            // cbxAdaptAMaterial
            // 
            this.cbxAdaptAMaterial.Checked = true;
            this.cbxAdaptAMaterial.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxAdaptAMaterial.Location = new System.Drawing.Point(40, 160);
            this.cbxAdaptAMaterial.Name = "cbxAdaptAMaterial";
            this.cbxAdaptAMaterial.Size = new System.Drawing.Size(120, 16);
            this.cbxAdaptAMaterial.TabIndex = 8;
            this.cbxAdaptAMaterial.Text = "Adapt A material";
            // 
            // ComponentMergeCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "ComponentMergeCtrl";
            this.Size = new System.Drawing.Size(192, 316);
            this.gbxMain.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void cbxPickB_CheckedChanged(object sender, EventArgs e)
        {
            AnimationDesignForm.cbxSubOperation_CheckedChanged(sender, e);
            // The sender is cast to CheckBox, so this handler must only be attached to check
            // boxes. Mesh A stays locked for as long as B picking is checked.
            if (((CheckBox)sender).Checked)
            {
                cmbxComponentA.Enabled = false;
            }
            else
                cmbxComponentA.Enabled = true;

        }
    }
}
