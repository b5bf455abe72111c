/*
 * A hidden panel for editing a bone's swing and spin speeds and three related flags, whose
 * behaviour is supplied by the owner through public delegate fields. Speeds are shown in the two
 * numeric boxes as the stored value divided by 2π and are read back multiplied by 2π. Each
 * checkbox uses a veto: MouseDown saves its state, and MouseUp keeps the new state only if the
 * owner's callback accepts it, otherwise restoring the saved one. Typed speed edits are reported
 * once, when focus has left both numeric boxes, by comparing against values captured when focus
 * first entered.
 */
using System;
using System.Windows.Forms;
using SlimDX;


namespace LanlaNor.AnimationDesign
{
    public class SwingSpinBoneControl : UserControl
    {
        /// <summary>
        /// Veto callback for the standard-style checkbox: returning true keeps the user's toggle,
        /// while false or an unset delegate makes MouseUp restore isStandardSwingSave, the state
        /// captured at MouseDown.
        /// </summary>
        public delegate bool OnSwingStyleChanging();
        public OnSwingStyleChanging onSwingStyleChanging = null;
        bool isStandardSwingSave = false;
        
        /// <summary>
        /// Exposes the state from before the click, so a callback running during MouseUp can
        /// compare it with the checkbox's current state.
        /// </summary>
        public bool IsStandardSwingSave
        {
            get { return isStandardSwingSave; }
        }


        /// <summary>
        /// Same veto contract as onSwingStyleChanging, applied to the spin "suit next key"
        /// checkbox, with cbxSpinKeyChecked as its saved state.
        /// </summary>
        public delegate bool OnSpinToSuitNextKeyChanging();
        public OnSpinToSuitNextKeyChanging onSpinToSuitNextKeyChanging = null;
        bool cbxSpinKeyChecked = false;
        
        public bool SpinToSuitNextKeySave
        {
            get { return cbxSpinKeyChecked; }
        }


        /// <summary>
        /// Same veto contract for the swing "suit next key" checkbox, with cbxSwingKeyChecked as
        /// its saved state.
        /// </summary>
        public delegate bool OnSwingToSuitNextKeyChanging();
        public OnSwingToSuitNextKeyChanging onSwingToSuitNextKeyChanging = null;
        bool cbxSwingKeyChecked = false;
        
        public bool SwingToSuitNextKeySave
        {
            get { return cbxSwingKeyChecked; }
        }
        

        /// <summary>
        /// Copy, paste and cascade callbacks, each run by its button's click handler; leaving one
        /// null makes that button do nothing.
        /// </summary>
        public delegate void OnCopyData();
        public OnCopyData oncopyData = null;
        public delegate void OnPasteData();
        public OnPasteData onPasteData = null;
        public delegate void OnCascadeData();
        public OnCascadeData onCascadeData = null;
        
        /// <summary>
        /// Raised at most once per focus session on the numeric boxes, and only if a value differs
        /// from its captured baseline.
        /// </summary>
        public delegate void OnSwingSpinValueChanged();
        public OnSwingSpinValueChanged onSwingSpinValueChanged = null;
        
        /// <summary>
        /// These setters write the checkboxes directly, so a programmatic change skips the mouse
        /// veto and leaves the saved states untouched.
        /// </summary>
        public bool IsStandardSwing
        {
            get { return checkBoxSwingSpin.Checked; }
            set { checkBoxSwingSpin.Checked = value; }
        }
        public bool IsSwingSuitNextKey
        {
            get { return cbxSwingSuitNextKey.Checked; }
            set { cbxSwingSuitNextKey.Checked = value; }
        }
        public bool IsSpinSuitNextKey
        {
            get { return cbxSpinSuitNextKey.Checked; }
            set { cbxSpinSuitNextKey.Checked = value; }
        }
        
        private AnimationDesignForm mainForm = null;
        private AnimationDesignGraphicWindow graphicWindow
        {
            get { return ((AnimationDesignGraphicWindow)mainForm.graphicWindow); }
        }

        /// <summary>
        /// InitializeComponent must run first because it creates every control the handlers below
        /// attach to; the panel starts hidden.
        /// </summary>
        public SwingSpinBoneControl(AnimationDesignForm mainForm)
        {
            InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.Visible = false;

            btnSwingSpinCopy.Click += new EventHandler(btnSwingSpinCopy_Click);
            btnSwingSpinPast.Click += new EventHandler(btnSwingSpinPast_Click);
            btnCascadePassSwingSpinSetting.Click += new EventHandler(btnCascadePassSwingSpinSetting_Click);

            cbxSpinSuitNextKey.MouseUp += new MouseEventHandler(this.SpinCbxKey_MouseUp);
            cbxSpinSuitNextKey.MouseDown += new MouseEventHandler(this.SpinCbxKey_MouseDown);

            cbxSwingSuitNextKey.MouseUp += new MouseEventHandler(this.SwingCbxKey_MouseUp);
            cbxSwingSuitNextKey.MouseDown += new MouseEventHandler(this.SwingCbxKey_MouseDown);

            checkBoxSwingSpin.MouseUp += new MouseEventHandler(this.cbxSwingStyle_MouseUp);
            checkBoxSwingSpin.MouseDown += new MouseEventHandler(this.cbxSwingStyle_MouseDown);
            numericUpDownSwing.MouseDown += new MouseEventHandler(this.numericUpDownSwing_MouseDown);
            numericUpDownSpin.MouseDown += new MouseEventHandler(this.numericUpDownSpin_MouseDown);

            // Both boxes share one pair of focus handlers, so moving between them is treated as
            // one editing session.
            this.numericUpDownSwing.GotFocus += new EventHandler(this.numericUpDown_GotFocus);
            this.numericUpDownSwing.LostFocus += new EventHandler(this.numericUpDown_LostFocus);
            this.numericUpDownSpin.GotFocus += new EventHandler(this.numericUpDown_GotFocus);
            this.numericUpDownSpin.LostFocus += new EventHandler(this.numericUpDown_LostFocus);
        }

        /// <summary>
        /// The paste button starts disabled and is only ever enabled here; EnableUISeting does not
        /// affect it.
        /// </summary>
        public void EnablePaste()
        {
            btnSwingSpinPast.Enabled = true;
        }


        /// <summary>
        /// Converts a stored value to the displayed unit, e.g. π becomes 0.5 and 4π becomes 2.
        /// </summary>
        public void SetSwingNudValue(float val)
        {
            val = val / (float)(Math.PI * 2);
            My3DUtil.SetNudControlValue(val, numericUpDownSwing);
        }


        public void SetSpinNudValue(float val)
        {
            val = val / (float)(Math.PI * 2);
            My3DUtil.SetNudControlValue(val, numericUpDownSpin);
        }


        /// <summary>
        /// Inverse of SetSwingNudValue: a displayed 0.5 returns π (about 3.1416). The box has two
        /// decimal places, so the smallest step is 0.01 × 2π ≈ 0.0628.
        /// </summary>
        public float GetSwingSpeed()
        {
            return  (float)(Math.PI * 2) * (float)numericUpDownSwing.Value;
        }


        public float GetSpinSpeed()
        {
            return (float)(Math.PI * 2) * (float)numericUpDownSpin.Value;
        }


        /// <summary>
        /// Switches every editing control together but leaves the copy and paste buttons alone.
        /// </summary>
        public void EnableUISeting(bool enabled)
        {
            numericUpDownSwing.Enabled = enabled;
            numericUpDownSpin.Enabled = enabled;
            cbxSwingSuitNextKey.Enabled = enabled;
            cbxSpinSuitNextKey.Enabled = enabled;
            checkBoxSwingSpin.Enabled = enabled;
            lblFrameSwing.Enabled = enabled;
            lblFrameSpin.Enabled = enabled;
            btnCascadePassSwingSpinSetting.Enabled = enabled;
        }

        private void btnSwingSpinCopy_Click(object sender, EventArgs e)
        {
            if (this.oncopyData != null)
            {
                this.oncopyData();
            }
        }

        private void btnSwingSpinPast_Click(object sender, EventArgs e)
        {
            if (this.onPasteData != null)
            {
                this.onPasteData();
            }
        }

        private void btnCascadePassSwingSpinSetting_Click(object sender, EventArgs e)
        {
            if (this.onCascadeData != null)
            {
                this.onCascadeData();
            }
        }

        /// <summary>
        /// Records the state before the click so MouseUp can restore it if the change is refused.
        /// </summary>
        public void cbxSwingStyle_MouseDown(object sender, MouseEventArgs e)
        {
            isStandardSwingSave = ((CheckBox)sender).Checked;
        }


        /// <summary>
        /// The toggle is kept only when the left button is released inside the checkbox's own
        /// bounds and the callback returns true. e.X and e.Y are relative to the control, so the
        /// rectangle starts at 0,0. Releasing at x = -5 after dragging off, or releasing the right
        /// button, restores the saved state even when a callback is set.
        /// </summary>
        public void cbxSwingStyle_MouseUp(object sender, MouseEventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;

            bool isHandled = false;
            if (e.Button == MouseButtons.Left)
            {
                System.Drawing.Rectangle r = new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), new System.Drawing.Size(cbx.Width, cbx.Height));
                if (r.Contains(new System.Drawing.Point(e.X, e.Y)))
                {
                    if (onSwingStyleChanging != null)
                    {
                        if (onSwingStyleChanging())
                        {
                            isHandled = true;
                        }
                    }
                }
            }
            if (!isHandled)
            {
                cbx.Checked = isStandardSwingSave;
            }
        }


        public void SpinCbxKey_MouseDown(object sender, MouseEventArgs e)
        {
            cbxSpinKeyChecked = ((CheckBox)sender).Checked;
        }


        /// <summary>
        /// Same veto sequence as cbxSwingStyle_MouseUp, for the spin "suit next key" checkbox.
        /// </summary>
        public void SpinCbxKey_MouseUp(object sender, MouseEventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;
            
            bool isHandled = false;
            if (e.Button == MouseButtons.Left)
            {
                System.Drawing.Rectangle r = new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), new System.Drawing.Size(cbx.Width, cbx.Height));
                if (r.Contains(new System.Drawing.Point(e.X, e.Y)))
                {
                    if (onSpinToSuitNextKeyChanging != null)
                    {
                        if (onSpinToSuitNextKeyChanging())
                        {
                            isHandled = true;
                        }
                    }
                }
            }

            if (!isHandled)
            {
                cbx.Checked = cbxSpinKeyChecked;
            }
        }


        public void SwingCbxKey_MouseDown(object sender, MouseEventArgs e)
        {
            cbxSwingKeyChecked = ((CheckBox)sender).Checked;
        }


        /// <summary>
        /// Same veto sequence as cbxSwingStyle_MouseUp, for the swing "suit next key" checkbox.
        /// </summary>
        public void SwingCbxKey_MouseUp(object sender, MouseEventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;
            bool isHandled = false;
            if (e.Button == MouseButtons.Left)
            {
                System.Drawing.Rectangle r = new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), new System.Drawing.Size(cbx.Width, cbx.Height));
                if (r.Contains(new System.Drawing.Point(e.X, e.Y)))
                {
                    if (onSwingToSuitNextKeyChanging != null)
                    {
                        if (onSwingToSuitNextKeyChanging())
                        {
                            isHandled = true;
                        }
                    }
                }
            }
            if (!isHandled)
            {
                cbx.Checked = cbxSwingKeyChecked;
            }
        }


        /// <summary>
        /// A right click zeroes the box; any change is reported only through the focus handlers
        /// below.
        /// </summary>
        private void numericUpDownSwing_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ((NumericUpDown)sender).Value = 0;
            }
        }

        private void numericUpDownSpin_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ((NumericUpDown)sender).Value = 0;
            }
        }


        /// <summary>
        /// NaN in both fields marks that no focus session is open; a number in both holds the
        /// values from when focus entered.
        /// </summary>
        float swingValueSave = float.NaN;
        float spinValueSave = float.NaN;
        /// <summary>
        /// Captures only when no session is open, so going from swing to spin keeps the baseline
        /// from the first entry.
        /// </summary>
        private void numericUpDown_GotFocus(object sender, EventArgs e)
        {
            if (float.IsNaN(this.swingValueSave) && float.IsNaN(this.spinValueSave))
            {
                this.swingValueSave = (float)numericUpDownSwing.Value;
                this.spinValueSave = (float)numericUpDownSpin.Value;
            }
        }

        private void numericUpDown_LostFocus(object sender, EventArgs e)
        {
            // tell event handler swing or spin have changed
            NumericUpDown nud = (NumericUpDown)sender;
            // Reading Value makes NumericUpDown parse any text still being typed, so the
            // comparison below sees the edited number.
            nud.Value = nud.Value;
            
            // ContainsFocus also covers the inner edit box of each NumericUpDown; while focus is
            // still inside either box, the session stays open.
            if (!numericUpDownSwing.Focused && !numericUpDownSpin.Focused
                && !numericUpDownSwing.ContainsFocus && !numericUpDownSpin.ContainsFocus)
            {
                // Guards against a LostFocus that has no captured baseline, such as one after
                // ResetSwingSpinSavedValues.
                if (!float.IsNaN(this.swingValueSave) && !float.IsNaN(this.spinValueSave))
                {
                    // Example: swing is 0.50 on entry and 0.75 on exit, so the callback fires
                    // once. If both values are unchanged, nothing fires, but the session still
                    // closes below.
                    if (this.swingValueSave != (float)numericUpDownSwing.Value 
                        ||  this.spinValueSave != (float)numericUpDownSpin.Value)
                    {
                        if (this.onSwingSpinValueChanged != null)
                        {
                            this.onSwingSpinValueChanged();
                        }
                    }
                }
                this.swingValueSave = float.NaN;
                this.spinValueSave = float.NaN;
            }
        }


        /// <summary>
        /// Clears the baseline, so the next LostFocus reports nothing and the next GotFocus
        /// captures fresh values.
        /// </summary>
        public void ResetSwingSpinSavedValues()
        {
            this.swingValueSave = float.NaN;
            this.spinValueSave = float.NaN;
        }


        private System.ComponentModel.Container components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every editing control starts disabled. Both "suit next key" checkboxes start checked but
        /// invisible, so users cannot click them until the owner makes them visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbxSwingSpinSetting = new System.Windows.Forms.GroupBox();
            this.btnSwingSpinPast = new System.Windows.Forms.Button();
            this.btnSwingSpinCopy = new System.Windows.Forms.Button();
            this.numericUpDownSpin = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownSwing = new System.Windows.Forms.NumericUpDown();
            this.lblFrameSwing = new System.Windows.Forms.Label();
            this.lblFrameSpin = new System.Windows.Forms.Label();
            this.checkBoxSwingSpin = new System.Windows.Forms.CheckBox();
            this.groupBox17 = new System.Windows.Forms.GroupBox();
            this.btnCascadePassSwingSpinSetting = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxSwingSuitNextKey = new System.Windows.Forms.CheckBox();
            this.cbxSpinSuitNextKey = new System.Windows.Forms.CheckBox();
            this.gbxSwingSpinSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSwing)).BeginInit();
            this.groupBox17.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxSwingSpinSetting
            // 
            this.gbxSwingSpinSetting.Controls.Add(this.btnSwingSpinPast);
            this.gbxSwingSpinSetting.Controls.Add(this.btnSwingSpinCopy);
            this.gbxSwingSpinSetting.Controls.Add(this.numericUpDownSpin);
            this.gbxSwingSpinSetting.Controls.Add(this.numericUpDownSwing);
            this.gbxSwingSpinSetting.Controls.Add(this.lblFrameSwing);
            this.gbxSwingSpinSetting.Controls.Add(this.lblFrameSpin);
            this.gbxSwingSpinSetting.Controls.Add(this.checkBoxSwingSpin);
            this.gbxSwingSpinSetting.Controls.Add(this.groupBox17);
            this.gbxSwingSpinSetting.Controls.Add(this.cbxSwingSuitNextKey);
            this.gbxSwingSpinSetting.Controls.Add(this.cbxSpinSuitNextKey);
            this.gbxSwingSpinSetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxSwingSpinSetting.Location = new System.Drawing.Point(0, 0);
            this.gbxSwingSpinSetting.Name = "gbxSwingSpinSetting";
            this.gbxSwingSpinSetting.Size = new System.Drawing.Size(193, 142);
            this.gbxSwingSpinSetting.TabIndex = 1;
            this.gbxSwingSpinSetting.TabStop = false;
            this.gbxSwingSpinSetting.Text = "Swing and Spin setting";
            // 
            // btnSwingSpinPast
            // 
            this.btnSwingSpinPast.Enabled = false;
            this.btnSwingSpinPast.Location = new System.Drawing.Point(98, 19);
            this.btnSwingSpinPast.Name = "btnSwingSpinPast";
            this.btnSwingSpinPast.Size = new System.Drawing.Size(45, 18);
            this.btnSwingSpinPast.TabIndex = 92;
            this.btnSwingSpinPast.Text = "paste";
            this.btnSwingSpinPast.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // btnSwingSpinCopy
            // 
            this.btnSwingSpinCopy.Location = new System.Drawing.Point(36, 19);
            this.btnSwingSpinCopy.Name = "btnSwingSpinCopy";
            this.btnSwingSpinCopy.Size = new System.Drawing.Size(45, 18);
            this.btnSwingSpinCopy.TabIndex = 91;
            this.btnSwingSpinCopy.Text = "copy";
            this.btnSwingSpinCopy.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // numericUpDownSpin
            // 
            this.numericUpDownSpin.DecimalPlaces = 2;
            this.numericUpDownSpin.Enabled = false;
            this.numericUpDownSpin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownSpin.Location = new System.Drawing.Point(37, 74);
            this.numericUpDownSpin.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDownSpin.Name = "numericUpDownSpin";
            this.numericUpDownSpin.Size = new System.Drawing.Size(52, 20);
            this.numericUpDownSpin.TabIndex = 3;
            this.numericUpDownSpin.TabStop = false;
            // 
            // numericUpDownSwing
            // 
            this.numericUpDownSwing.DecimalPlaces = 2;
            this.numericUpDownSwing.Enabled = false;
            this.numericUpDownSwing.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownSwing.Location = new System.Drawing.Point(39, 46);
            this.numericUpDownSwing.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDownSwing.Name = "numericUpDownSwing";
            this.numericUpDownSwing.Size = new System.Drawing.Size(52, 20);
            this.numericUpDownSwing.TabIndex = 2;
            this.numericUpDownSwing.TabStop = false;
            // 
            // lblFrameSwing
            // 
            this.lblFrameSwing.Enabled = false;
            this.lblFrameSwing.Location = new System.Drawing.Point(3, 46);
            this.lblFrameSwing.Name = "lblFrameSwing";
            this.lblFrameSwing.Size = new System.Drawing.Size(35, 18);
            this.lblFrameSwing.TabIndex = 0;
            this.lblFrameSwing.Text = "swing";
            this.lblFrameSwing.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFrameSpin
            // 
            this.lblFrameSpin.Enabled = false;
            this.lblFrameSpin.Location = new System.Drawing.Point(9, 74);
            this.lblFrameSpin.Name = "lblFrameSpin";
            this.lblFrameSpin.Size = new System.Drawing.Size(27, 18);
            this.lblFrameSpin.TabIndex = 1;
            this.lblFrameSpin.Text = "spin";
            this.lblFrameSpin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // checkBoxSwingSpin
            // 
            this.checkBoxSwingSpin.Enabled = false;
            this.checkBoxSwingSpin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxSwingSpin.Location = new System.Drawing.Point(94, 48);
            this.checkBoxSwingSpin.Name = "checkBoxSwingSpin";
            this.checkBoxSwingSpin.Size = new System.Drawing.Size(94, 16);
            this.checkBoxSwingSpin.TabIndex = 33;
            this.checkBoxSwingSpin.TabStop = false;
            this.checkBoxSwingSpin.Text = "standard style";
            // 
            // groupBox17
            // 
            this.groupBox17.Controls.Add(this.btnCascadePassSwingSpinSetting);
            this.groupBox17.Controls.Add(this.label2);
            this.groupBox17.Location = new System.Drawing.Point(4, 97);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.Size = new System.Drawing.Size(185, 40);
            this.groupBox17.TabIndex = 90;
            this.groupBox17.TabStop = false;
            // 
            // btnCascadePassSwingSpinSetting
            // 
            this.btnCascadePassSwingSpinSetting.Enabled = false;
            this.btnCascadePassSwingSpinSetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCascadePassSwingSpinSetting.Location = new System.Drawing.Point(126, 12);
            this.btnCascadePassSwingSpinSetting.Name = "btnCascadePassSwingSpinSetting";
            this.btnCascadePassSwingSpinSetting.Size = new System.Drawing.Size(40, 20);
            this.btnCascadePassSwingSpinSetting.TabIndex = 0;
            this.btnCascadePassSwingSpinSetting.TabStop = false;
            this.btnCascadePassSwingSpinSetting.Text = ">>>";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(107, 22);
            this.label2.TabIndex = 53;
            this.label2.Text = "apply current setting to all child bones";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxSwingSuitNextKey
            // 
            this.cbxSwingSuitNextKey.Checked = true;
            this.cbxSwingSuitNextKey.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSwingSuitNextKey.Enabled = false;
            this.cbxSwingSuitNextKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSwingSuitNextKey.Location = new System.Drawing.Point(140, 79);
            this.cbxSwingSuitNextKey.Name = "cbxSwingSuitNextKey";
            this.cbxSwingSuitNextKey.Size = new System.Drawing.Size(34, 30);
            this.cbxSwingSuitNextKey.TabIndex = 51;
            this.cbxSwingSuitNextKey.TabStop = false;
            this.cbxSwingSuitNextKey.Text = "suit next key position";
            this.cbxSwingSuitNextKey.Visible = false;
            // 
            // cbxSpinSuitNextKey
            // 
            this.cbxSpinSuitNextKey.Checked = true;
            this.cbxSpinSuitNextKey.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSpinSuitNextKey.Enabled = false;
            this.cbxSpinSuitNextKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSpinSuitNextKey.Location = new System.Drawing.Point(96, 77);
            this.cbxSpinSuitNextKey.Name = "cbxSpinSuitNextKey";
            this.cbxSpinSuitNextKey.Size = new System.Drawing.Size(34, 30);
            this.cbxSpinSuitNextKey.TabIndex = 50;
            this.cbxSpinSuitNextKey.TabStop = false;
            this.cbxSpinSuitNextKey.Text = "suit next key position";
            this.cbxSpinSuitNextKey.Visible = false;
            // 
            // SwingSpinBoneControl
            // 
            this.Controls.Add(this.gbxSwingSpinSetting);
            this.Name = "SwingSpinBoneControl";
            this.Size = new System.Drawing.Size(193, 144);
            this.gbxSwingSpinSetting.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSwing)).EndInit();
            this.groupBox17.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.GroupBox gbxSwingSpinSetting;
        public System.Windows.Forms.Button btnSwingSpinPast;
        public System.Windows.Forms.Button btnSwingSpinCopy;
        /// <summary>
        /// The numeric boxes are private, so their values pass only through the Set and Get
        /// methods, which apply the 2π conversion.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownSpin;
        private System.Windows.Forms.NumericUpDown numericUpDownSwing;
        public System.Windows.Forms.Label lblFrameSwing;
        public System.Windows.Forms.Label lblFrameSpin;
        public System.Windows.Forms.CheckBox checkBoxSwingSpin;
        private System.Windows.Forms.GroupBox groupBox17;
        public System.Windows.Forms.Button btnCascadePassSwingSpinSetting;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.CheckBox cbxSwingSuitNextKey;
        public System.Windows.Forms.CheckBox cbxSpinSuitNextKey;
    }
}
