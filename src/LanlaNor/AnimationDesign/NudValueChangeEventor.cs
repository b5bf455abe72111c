/*
 * Wraps a NumericUpDown and reports value changes through onValueChanged and onValueChanged2. With
 * doActionOnNudValueInput true, every change made while the control has focus fires at once.
 * Otherwise changes only set a dirty flag, and the callbacks fire when focus leaves. Leaving focus
 * also fires when the value differs from the one captured on entry. A valid NudTwin, created when
 * My3DUtil.CanAddMyNudControl allows it, forwards its value changes and reset requests. A right
 * click on the spin buttons jumps to resetValue when one was given.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public class NudValueChangeEventor
    {
        public delegate void OnValueChanged ();
        public OnValueChanged onValueChanged;

        public delegate void OnValueChanged2(object sender);
        public OnValueChanged2 onValueChanged2;

        /// <summary>
        /// When true, each focused value change fires the callbacks immediately. When false, firing
        /// is deferred until focus leaves.
        /// </summary>
        private bool doActionOnNudValueInput;

        private NudTwin nudTwin=null;

        private NumericUpDown nud;
        /// <summary>
        /// The baseline compared on focus loss. It is refreshed on entry, after every immediate
        /// fire and after a reset.
        /// </summary>
        private decimal nudValue;
        /// <summary>
        /// Set by deferred edits, so a round trip such as 3 to 4 to 3 still fires on focus loss
        /// even though the value equals the baseline.
        /// </summary>
        private bool nudValueModified = false;

        private NudResetter nudResetter = null;


        public float Value
        {
            get
            {
                return (float)this.nud.Value;
            }
            set
            {
                // Setting goes through My3DUtil.SetNudControlValue instead of writing nud.Value
                // directly.
                My3DUtil.SetNudControlValue(value, this.nud);
            }
        }

        public NudValueChangeEventor(NumericUpDown nud, OnValueChanged onValueChanged)
            : this(nud, onValueChanged, null, true)
        {
        }

        public NudValueChangeEventor(NumericUpDown nud, OnValueChanged onValueChanged, OnValueChanged2 onValueChanged2, bool doActionOnNudValueInput)
            :this(nud, onValueChanged, onValueChanged2, doActionOnNudValueInput, float.NaN)
        {}

        /// <summary>
        /// NaN turns off the right-click reset in nud_MouseUp. The shorter constructors always pass
        /// NaN.
        /// </summary>
        float resetValue = float.NaN;

        public NudValueChangeEventor (NumericUpDown nud, OnValueChanged onValueChanged, OnValueChanged2 onValueChanged2, bool doActionOnNudValueInput, float resetValue)
        {
            this.nud = nud;

            // The twin is kept and wired only when its IsValid is true.
            if (My3DUtil.CanAddMyNudControl)
            {
                NudTwin valTwin = new NudTwin(nud);
                if (valTwin.IsValid)
                {
                    this.nudTwin = valTwin;
                    this.nudTwin.valueChanged += new NudTwin.ValueChanged(OnNudTwinValueChaged);
                    this.nudTwin.reset += new NudTwin.Reset(this.ResetValue);
                }
            }

            // Passes the control's value at construction time, and ONNudReset as the callback.
            this.nudResetter = new NudResetter(this.nud, (float)this.nud.Value, this.ONNudReset, false);

            this.onValueChanged = onValueChanged;

            this.onValueChanged2 = onValueChanged2;

            this.doActionOnNudValueInput = doActionOnNudValueInput;

            this.resetValue = resetValue;

            this.nud.GotFocus += new EventHandler(nud_GotFocus);
            this.nud.LostFocus += new EventHandler(nud_LostFocus);
            this.nud.ValueChanged += new EventHandler(nud_ValueChanged);
            this.nud.KeyDown += new KeyEventHandler(nud_KeyDown);
            this.nud.MouseUp += new MouseEventHandler(nud_MouseUp);
        }

        private void nud_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.End ||
                    e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Captures the value on entry so nud_LostFocus can tell whether anything changed.
        /// </summary>
        void nud_GotFocus(object sender, EventArgs e)
        {
            this.nudValue = this.nud.Value;
        }

        void nud_LostFocus(object sender, EventArgs e)
        {
            // Acts only when focus has left the control and all of its child parts.
            if (this.nud.ContainsFocus == false)
            {
                if (this.nud.Value != this.nudValue ||
                    this.nudValueModified == true)
                {
                    this.OnNudValueChanged();
                }
            }
        }

        void nud_ValueChanged(object sender, EventArgs e)
        {
            // Changes made while the control lacks focus are ignored here. That includes values
            // set from code while it is unfocused.
            if (this.nud.ContainsFocus)
            {
                if (this.doActionOnNudValueInput)
                {
                    this.nudValueModified = false;
                    // Moves the baseline to the new value, so the later focus loss does not fire a
                    // second time for the same change.
                    this.nudValue = this.nud.Value;
                    if (this.onValueChanged != null)
                    {
                        this.onValueChanged();
                    }
                    if (this.onValueChanged2 != null)
                    {
                        this.onValueChanged2(this);
                    }
                }
                else
                {
                    this.nudValueModified = true;
                }
            }
        }

        void nud_MouseUp(object sender, MouseEventArgs e)
        {
            // Needs a right button release, a non-NaN resetValue, and a current value different
            // from it.
            if ((e.Button == MouseButtons.Right) &&
                (!float.IsNaN (this.resetValue )) &&
                this.nud.Value != (decimal)this.resetValue)
            {
                Control ctrl = this.nud.GetChildAtPoint(new Point(e.X, e.Y));

                // The runtime type name picks out the spin-button child of UpDownBase. A right
                // click on the text part does not reset.
                if (ctrl != null && ctrl.GetType().ToString() == "System.Windows.Forms.UpDownBase+UpDownButtons")
                {
                    My3DUtil.SetNudControlValue(this.resetValue , this.nud);
                }
            }
        }

        /// <summary>
        /// Shared firing path that also clears the dirty flag. Both callbacks run in order when
        /// they are set.
        /// </summary>
        private void OnNudValueChanged()
        {
            nudValueModified = false;
            if (this.onValueChanged != null)
            {
                this.onValueChanged();
            }
            if (this.onValueChanged2 != null)
            {
                this.onValueChanged2(this);
            }
        }

        /// <summary>
        /// Re-baselines to the value after the reset, so a later focus loss reports nothing extra.
        /// Focus is passed through the twin before the callbacks fire.
        /// </summary>
        void ONNudReset(NumericUpDown nud)
        {
            this.nudValue = this.nud.Value;

            if (this.nudTwin != null)
            {
                this.nudTwin.PassFocus();
            }
            this.OnNudValueChanged();            
        }

        /// <summary>
        /// Twin changes are reported only while the control is unfocused. While it has focus,
        /// nud_ValueChanged and nud_LostFocus do the reporting.
        /// </summary>
        void OnNudTwinValueChaged()
        {
            if (!this.nud.ContainsFocus)
            {
                this.OnNudValueChanged();
            }
        }

        private void ResetValue()
        {
            if (this.nudResetter != null)
            {
                this.nudResetter.Reset();
            }
        }
    }
}
