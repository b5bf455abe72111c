/*
 * Presents three attach options as check boxes and exposes each box's checked state, and for two
 * of them the enabled state, as properties. The constructor builds the controls, registers the
 * control with the form through SetShiftFocusControl and starts it hidden. Reset restores the
 * default options.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Options of attaching an object to a parent in animation: whether the object inherits the
    /// parent's scale, whether the attachment acts as a string constraint (only offered when the
    /// key allows it), and whether the object runs along its curve in reverse.
    /// </summary>
    public class AttachObjectControl : UserControl
    {
        private AnimationDesignForm mainForm;
        public System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.CheckBox cbxUseParentScale;
        private System.Windows.Forms.CheckBox cbxUseAsStringConstraint;
        private System.Windows.Forms.CheckBox cbxAttatchingReversed;
        private System.ComponentModel.IContainer components = null;

        public AttachObjectControl(AnimationDesignForm mainForm)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.Visible = false;
        }

        public bool UseParentScale
        {
            get { return this.cbxUseParentScale.Checked; }
            set { this.cbxUseParentScale.Checked = value; }
        }

        public bool UseParentScaleCheckBoxEnabled
        {
            get { return this.cbxUseParentScale.Enabled; }
            set { this.cbxUseParentScale.Enabled = value; }
        }

        public bool UseAsStringConstraint
        {
            get { return this.cbxUseAsStringConstraint.Checked; }
            set { this.cbxUseAsStringConstraint.Checked = value; }
        }

        /// <summary>
        /// Enabled is separate from Checked: Reset disables this box, so callers must enable it
        /// again where a string constraint is allowed.
        /// </summary>
        public bool UseAsStringConstraintCheckBoxEnabled
        {
            get { return this.cbxUseAsStringConstraint.Enabled; }
            set { this.cbxUseAsStringConstraint.Enabled = value; }
        }

        /// <summary>Shows the character's reversed-attaching flag.</summary>
        public bool AttatchingReversed
        {
            get { return this.cbxAttatchingReversed.Checked; }
            set { this.cbxAttatchingReversed.Checked = value; }
        }

        /// <summary>Back to the defaults: parent scale inherited, no string constraint.</summary>
        public void Reset()
        {
            this.cbxUseParentScale.Checked = true;
            this.cbxUseAsStringConstraint.Checked = false;
            // Reset disables the string-constraint box but leaves the reversed box's Enabled state
            // as it is.
            this.cbxUseAsStringConstraint.Enabled = false;
            this.cbxAttatchingReversed.Checked = false;
        }

        /// <summary>
        /// The components container is disposed only when disposing is true. Nothing in the shown
        /// code assigns components, so it stays null here.
        /// </summary>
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
        /// Sets up the three check boxes in one loop, stacking them 22 pixels apart from y 16 (at
        /// 16, 38 and 60) inside the 192 x 88 group box. Parent scale starts checked, and the other
        /// two boxes start disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.cbxUseParentScale = new System.Windows.Forms.CheckBox();
            this.cbxUseAsStringConstraint = new System.Windows.Forms.CheckBox();
            this.cbxAttatchingReversed = new System.Windows.Forms.CheckBox();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            System.Windows.Forms.CheckBox[] boxes = new System.Windows.Forms.CheckBox[] { this.cbxUseParentScale, this.cbxUseAsStringConstraint, this.cbxAttatchingReversed };
            string[] texts = new string[] { "Inherit parent scale", "String constraint", "Reversed along curve" };
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].Location = new System.Drawing.Point(8, 16 + i * 22);
                boxes[i].Name = "cbxAttach" + i;
                boxes[i].Size = new System.Drawing.Size(176, 20);
                boxes[i].TabIndex = i;
                boxes[i].Text = texts[i];
                this.gbxMain.Controls.Add(boxes[i]);
            }
            this.cbxUseParentScale.Checked = true;
            this.cbxUseAsStringConstraint.Enabled = false;
            this.cbxAttatchingReversed.Enabled = false;
            // 
            // gbxMain
            // 
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 88);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            this.gbxMain.Text = "Attach";
            // 
            // AttachObjectControl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "AttachObjectControl";
            this.Size = new System.Drawing.Size(192, 88);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
