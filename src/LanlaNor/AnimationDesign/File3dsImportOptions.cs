/*
 * Asks before a 3DS import whether the file's animation is applied, whether it is also imported as
 * an animated copy, and how many keys that copy gets. The constructor takes the file's frame
 * count, seeds both checkboxes from static saved flags and seeds the length from the count. OK
 * stores the flags back and Cancel leaves them as they were.
 */
using System;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Options of the 3DS import: whether the file's animation (its number of frames is shown)
    /// is applied to the imported object, and whether it is also imported as an animated copy
    /// sampled with AnimationLength keys. A file without animation frames leaves both options
    /// off and disabled.
    /// </summary>
    public class File3dsImportOptions : FrontOperationForm
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private GroupBox groupBox1;
        private CheckBox cbxApplyAnimation;
        private CheckBox cbxImportAnimation;
        private Label lblAnimationLength;
        private NumericUpDown nudAnimationLength;

        private static bool cbxApplyAnimationSaved = true;

        private static bool cbxImportAnimationSaved = false;

        public bool ApplyAnimation { get { return cbxApplyAnimation.Checked; } }
        public bool ImportAnimation { get { return cbxImportAnimation.Checked; } }

        /// <summary>
        /// Number of key intervals the file's frames are sampled into; it starts at the file's
        /// own frame count.
        /// </summary>
        public int AnimationLength { get { return (int)nudAnimationLength.Value; } }

        public File3dsImportOptions(int totalFrames, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();
            cbxApplyAnimation.Text = "Apply animation (" + totalFrames.ToString() + " frames)";
            cbxApplyAnimation.Checked = cbxApplyAnimationSaved;
            cbxImportAnimation.Checked = cbxImportAnimationSaved;
            // Clamps the frame count into the control's 1 to 100000 range, because setting Value
            // outside that range throws. For example, 0 frames gives 1 and 250000 frames gives
            // 100000.
            nudAnimationLength.Value = Math.Max(nudAnimationLength.Minimum, Math.Min(nudAnimationLength.Maximum, totalFrames));
            // With one frame or none there is nothing to animate, so both options are forced off
            // and every animation control is disabled. The saved flags are left untouched.
            if (totalFrames <= 1)
            {
                cbxApplyAnimation.Checked = false;
                cbxApplyAnimation.Enabled = false;
                cbxImportAnimation.Checked = false;
                cbxImportAnimation.Enabled = false;
                nudAnimationLength.Enabled = false;
            }
            CheckBoxTwin.Create(new Control[] { btnCancel, btnOK });
        }

        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxApplyAnimation = new System.Windows.Forms.CheckBox();
            this.cbxImportAnimation = new System.Windows.Forms.CheckBox();
            this.lblAnimationLength = new System.Windows.Forms.Label();
            this.nudAnimationLength = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nudAnimationLength)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(144, 140);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(67, 26);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(29, 140);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(67, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxApplyAnimation);
            this.groupBox1.Controls.Add(this.cbxImportAnimation);
            this.groupBox1.Controls.Add(this.lblAnimationLength);
            this.groupBox1.Controls.Add(this.nudAnimationLength);
            this.groupBox1.Location = new System.Drawing.Point(10, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(220, 126);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // cbxApplyAnimation
            // 
            this.cbxApplyAnimation.Location = new System.Drawing.Point(12, 22);
            this.cbxApplyAnimation.Name = "cbxApplyAnimation";
            this.cbxApplyAnimation.Size = new System.Drawing.Size(196, 17);
            this.cbxApplyAnimation.TabIndex = 0;
            this.cbxApplyAnimation.Text = "Apply animation";
            this.cbxApplyAnimation.UseVisualStyleBackColor = true;
            // 
            // cbxImportAnimation
            // 
            this.cbxImportAnimation.Location = new System.Drawing.Point(12, 46);
            this.cbxImportAnimation.Name = "cbxImportAnimation";
            this.cbxImportAnimation.Size = new System.Drawing.Size(196, 17);
            this.cbxImportAnimation.TabIndex = 1;
            this.cbxImportAnimation.Text = "Import animation as animated copy";
            this.cbxImportAnimation.UseVisualStyleBackColor = true;
            // 
            // lblAnimationLength
            // 
            this.lblAnimationLength.AutoSize = true;
            this.lblAnimationLength.Location = new System.Drawing.Point(12, 74);
            this.lblAnimationLength.Name = "lblAnimationLength";
            this.lblAnimationLength.Size = new System.Drawing.Size(90, 13);
            this.lblAnimationLength.TabIndex = 2;
            this.lblAnimationLength.Text = "Animation length";
            // 
            // nudAnimationLength
            // 
            this.nudAnimationLength.Location = new System.Drawing.Point(124, 70);
            this.nudAnimationLength.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nudAnimationLength.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudAnimationLength.Name = "nudAnimationLength";
            this.nudAnimationLength.Size = new System.Drawing.Size(79, 20);
            this.nudAnimationLength.TabIndex = 3;
            this.nudAnimationLength.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // File3dsImportOptions
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(242, 179);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "File3dsImportOptions";
            this.Text = "  3DS Import Options";
            ((System.ComponentModel.ISupportInitialize)(this.nudAnimationLength)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Saves only when the options were usable. Otherwise the forced-off state for a
            // frameless file would overwrite the remembered choices.
            if (cbxApplyAnimation.Enabled)
            {
                cbxApplyAnimationSaved = cbxApplyAnimation.Checked;
                cbxImportAnimationSaved = cbxImportAnimation.Checked;
            }
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
