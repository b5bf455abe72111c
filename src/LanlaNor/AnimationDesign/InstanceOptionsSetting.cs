/*
 * A dialog for editing scale and mirror-flip options, whose choices outlive the dialog through a
 * static CustomSettings object. The constructor restores the saved values into the controls, then
 * binds the scale spin box to a panel-based slider through NudCtrlPair. Every scale, flip or
 * enable change is funnelled into the virtual OnParamValueChanged, which subclasses override.
 * Subclasses call the protected SaveSettings to persist the current choices for the next dialog.
 * Cancel carries DialogResult.Cancel, while OK sets no DialogResult in this form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using System.IO;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public class InstanceOptionsSetting : FrontOperationForm
    {
        #region System.Windows.Forms.Button variables
        protected System.Windows.Forms.Button btnOK;
        protected System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// The decimal-to-int cast truncates, so with a range of 0.1 to 10 this gives 0 to 10 (2.75
        /// gives 2).
        /// </summary>
        public int NumInserts
        {
            get
            {
                return (int)this.nudScale.Value;
            }
        }
        #endregion
        #region System.Windows.Forms.NumericUpDown variables
        /// <summary>
        /// Created last in the constructor, so it is still null while the restore steps above it
        /// raise change events.
        /// </summary>
        protected NudCtrlPair nudCtrlPair;
        private System.Windows.Forms.Label label1;
        protected System.Windows.Forms.NumericUpDown nudScale;
        /// <summary>
        /// This gray track and its PowderBlue child panel form the slider bar driven by
        /// nudCtrlPair.
        /// </summary>
        private System.Windows.Forms.Panel panelParent;
        private System.Windows.Forms.Panel panelChild;
        #endregion
        protected System.Windows.Forms.CheckBox cbxFlipY;
        protected System.Windows.Forms.CheckBox cbxFlipZ;
        protected System.Windows.Forms.CheckBox cbxFlipX;
        private System.Windows.Forms.GroupBox gbxFlip;
        private System.Windows.Forms.GroupBox gbxScale;
        protected System.Windows.Forms.CheckBox cbxFlip;
        protected System.Windows.Forms.CheckBox cbxScale;
        /// <summary>
        /// This is static, so the last saved choices carry over to every later dialog for the life
        /// of the process.
        /// </summary>
        private static CustomSettings customSettings = null;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The defaults match the designer state: scale group enabled, scale 1, mirror off, no axes
        /// flipped. On first use the restore therefore changes no control and raises no events.
        /// </summary>
        private class CustomSettings 
        {
            public bool gbxScaleEnabled = true;
            public float scale = 1.0f;
            public bool gbxFlipEnabled = false;
            public bool flipX = false;
            public bool flipY = false;
            public bool flipZ = false;
        }
        public InstanceOptionsSetting(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) : base (graphicWindow, parentForm)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            //
            if (customSettings == null) 
            {
                // Created once, on the first dialog. Later dialogs reuse whatever SaveSettings
                // last stored.
                customSettings = new CustomSettings();
            }
            // Setting these raises cbxScale_CheckedChanged only when the value differs from the
            // designer default, which also runs the virtual OnParamValueChanged. That happens
            // before nudCtrlPair exists and before any derived constructor body has run.
            cbxScale.Checked = customSettings.gbxScaleEnabled;
            cbxFlip.Checked = customSettings.gbxFlipEnabled;
            // The saved scale and flips show as well, so that OK without a change keeps them.
            nudScale.Value = (decimal)customSettings.scale;
            // Each of these changes, when it differs, also runs OnParamValueChanged through the
            // shared flip handler.
            cbxFlipX.Checked = customSettings.flipX;
            cbxFlipY.Checked = customSettings.flipY;
            cbxFlipZ.Checked = customSettings.flipZ;
            // Built after the restore, so none of the restored values above passes through the
            // slider callbacks.
            nudCtrlPair = new NudCtrlPair(nudScale, panelParent, panelChild, 1);
            // All four slider notifications go to the same hook, so overrides cannot tell typing,
            // scrolling and dragging apart.
            nudCtrlPair.onValueChanged = new NudCtrlPair.OnValueChanged(OnParamValueChanged);
            // Typed input reaches the same hook as stepper changes.
            nudCtrlPair.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(OnParamValueChanged);
            nudCtrlPair.onValueChangeOnScrolling = new NudCtrlPair.OnValueChangeOnScrolling(OnParamValueChanged);
            nudCtrlPair.onScrolled = new NudCtrlPair.OnScrolled(OnParamValueChanged);			

            CheckBoxTwin.Create(new Control[] { btnCancel, btnOK });
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panelParent = new System.Windows.Forms.Panel();
            this.panelChild = new System.Windows.Forms.Panel();
            this.nudScale = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxFlipY = new System.Windows.Forms.CheckBox();
            this.cbxFlipZ = new System.Windows.Forms.CheckBox();
            this.cbxFlipX = new System.Windows.Forms.CheckBox();
            this.gbxScale = new System.Windows.Forms.GroupBox();
            this.gbxFlip = new System.Windows.Forms.GroupBox();
            this.cbxFlip = new System.Windows.Forms.CheckBox();
            this.cbxScale = new System.Windows.Forms.CheckBox();
            this.panelParent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudScale)).BeginInit();
            this.gbxScale.SuspendLayout();
            this.gbxFlip.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(164, 192);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(68, 26);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(56, 192);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(68, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // panelParent
            // 
            this.panelParent.BackColor = System.Drawing.Color.Gray;
            this.panelParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelParent.Controls.Add(this.panelChild);
            this.panelParent.Location = new System.Drawing.Point(139, 17);
            this.panelParent.Name = "panelParent";
            this.panelParent.Size = new System.Drawing.Size(129, 23);
            this.panelParent.TabIndex = 149;
            // 
            // panelChild
            // 
            this.panelChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelChild.Location = new System.Drawing.Point(0, 0);
            this.panelChild.Name = "panelChild";
            this.panelChild.Size = new System.Drawing.Size(29, 23);
            this.panelChild.TabIndex = 6;
            // 
            // nudScale
            // 
            this.nudScale.DecimalPlaces = 3;
            this.nudScale.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudScale.Location = new System.Drawing.Point(66, 17);
            this.nudScale.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudScale.Name = "nudScale";
            this.nudScale.Size = new System.Drawing.Size(70, 20);
            this.nudScale.TabIndex = 1;
            this.nudScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(11, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 19);
            this.label1.TabIndex = 0;
            this.label1.Text = "Scale";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxFlipY
            // 
            this.cbxFlipY.Location = new System.Drawing.Point(104, 22);
            this.cbxFlipY.Name = "cbxFlipY";
            this.cbxFlipY.Size = new System.Drawing.Size(65, 21);
            this.cbxFlipY.TabIndex = 151;
            this.cbxFlipY.Text = "Flip Y";
            this.cbxFlipY.UseVisualStyleBackColor = true;
            this.cbxFlipY.CheckedChanged += new System.EventHandler(this.cbxFlipX_CheckedChanged);
            // 
            // cbxFlipZ
            // 
            this.cbxFlipZ.Location = new System.Drawing.Point(184, 22);
            this.cbxFlipZ.Name = "cbxFlipZ";
            this.cbxFlipZ.Size = new System.Drawing.Size(65, 21);
            this.cbxFlipZ.TabIndex = 150;
            this.cbxFlipZ.Text = "Flip Z";
            this.cbxFlipZ.UseVisualStyleBackColor = true;
            this.cbxFlipZ.CheckedChanged += new System.EventHandler(this.cbxFlipX_CheckedChanged);
            // 
            // cbxFlipX
            // 
            this.cbxFlipX.Location = new System.Drawing.Point(25, 22);
            this.cbxFlipX.Name = "cbxFlipX";
            this.cbxFlipX.Size = new System.Drawing.Size(65, 21);
            this.cbxFlipX.TabIndex = 4;
            this.cbxFlipX.Text = "Flip X";
            this.cbxFlipX.UseVisualStyleBackColor = true;
            this.cbxFlipX.CheckedChanged += new System.EventHandler(this.cbxFlipX_CheckedChanged);
            // 
            // gbxScale
            // 
            this.gbxScale.Controls.Add(this.panelParent);
            this.gbxScale.Controls.Add(this.label1);
            this.gbxScale.Controls.Add(this.nudScale);
            this.gbxScale.Location = new System.Drawing.Point(5, 29);
            this.gbxScale.Name = "gbxScale";
            this.gbxScale.Size = new System.Drawing.Size(285, 49);
            this.gbxScale.TabIndex = 152;
            this.gbxScale.TabStop = false;
            // 
            // gbxFlip
            // 
            this.gbxFlip.Controls.Add(this.cbxFlipZ);
            this.gbxFlip.Controls.Add(this.cbxFlipX);
            this.gbxFlip.Controls.Add(this.cbxFlipY);
            this.gbxFlip.Enabled = false;
            this.gbxFlip.Location = new System.Drawing.Point(5, 114);
            this.gbxFlip.Name = "gbxFlip";
            this.gbxFlip.Size = new System.Drawing.Size(285, 50);
            this.gbxFlip.TabIndex = 153;
            this.gbxFlip.TabStop = false;
            // 
            // cbxFlip
            // 
            this.cbxFlip.Location = new System.Drawing.Point(12, 98);
            this.cbxFlip.Name = "cbxFlip";
            this.cbxFlip.Size = new System.Drawing.Size(239, 21);
            this.cbxFlip.TabIndex = 155;
            this.cbxFlip.Text = "Mirror Setting Modifying  Enabled";
            this.cbxFlip.UseVisualStyleBackColor = true;
            this.cbxFlip.CheckedChanged += new System.EventHandler(this.cbxScale_CheckedChanged);
            // 
            // cbxScale
            // 
            this.cbxScale.Checked = true;
            this.cbxScale.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxScale.Location = new System.Drawing.Point(18, 12);
            this.cbxScale.Name = "cbxScale";
            this.cbxScale.Size = new System.Drawing.Size(185, 21);
            this.cbxScale.TabIndex = 154;
            this.cbxScale.Text = "Scale Modifying Enabled";
            this.cbxScale.UseVisualStyleBackColor = true;
            this.cbxScale.CheckedChanged += new System.EventHandler(this.cbxScale_CheckedChanged);
            // 
            // InstanceOptionsSetting
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(296, 228);
            this.ControlBox = false;
            this.Controls.Add(this.cbxFlip);
            this.Controls.Add(this.cbxScale);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gbxFlip);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gbxScale);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "InstanceOptionsSetting";
            this.Text = "Modify Instance Settings";
            this.panelParent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudScale)).EndInit();
            this.gbxScale.ResumeLayout(false);
            this.gbxFlip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #region overrided virtual methods
        /// <summary>
        /// The base does nothing; subclasses override it to react to any scale or flip change.
        /// </summary>
        virtual protected void OnParamValueChanged() 
        {
        }
        /// <summary>
        /// Replaces the shared settings object rather than changing it, so the next dialog starts
        /// from these values. The scale is stored as float.
        /// </summary>
        protected void SaveSettings() 
        {
            customSettings = new CustomSettings();
            customSettings.gbxScaleEnabled = cbxScale.Checked;
            customSettings.gbxFlipEnabled = cbxFlip.Checked;
            // The decimal-to-float cast keeps three-decimal values in this range closely. For
            // example, 2.375 is stored exactly.
            customSettings.scale = (float)nudScale.Value;
            customSettings.flipX = cbxFlipX.Checked;
            customSettings.flipY = cbxFlipY.Checked;
            customSettings.flipZ = cbxFlipZ.Checked;
        }
        #endregion
        #region Event handlers
        /// <summary>
        /// All three flip boxes share this handler.
        /// </summary>
        private void cbxFlipX_CheckedChanged(object sender, System.EventArgs e)
        {
            // The sender is ignored, so overrides must read cbxFlipX, cbxFlipY and cbxFlipZ
            // themselves.
            OnParamValueChanged();
        }
        /// <summary>
        /// Both enable boxes share this handler, so it recomputes both groups whichever box
        /// changed.
        /// </summary>
        private void cbxScale_CheckedChanged(object sender, System.EventArgs e)
        {
            // Disabling a group keeps its child values. SaveSettings therefore still stores the
            // flip axes and scale even while their group is switched off.
            gbxFlip.Enabled = cbxFlip.Checked;
            gbxScale.Enabled = cbxScale.Checked;
            OnParamValueChanged();
        }
        #endregion
    }
}
