/*
 * Keeps a numeric entry control and a horizontal value bar in step. The bar is two nested
 * controls, and the inner control's width shows the value as a fraction of the outer control's
 * width. NudCtrlPair wraps a NumericUpDown and TxtCtrlPair wraps a NumericalTextBox. Each maps
 * value to width (NudToCtrl, TxtToCtrl) and width back to value (CtrlToNud, CtrlToTxt) along a
 * linear, square or square-root curve chosen by style. Dragging or clicking either bar control,
 * typing, the mouse wheel and reset all end by redrawing the bar and calling public delegate
 * fields. The mouse handlers share per-gesture state, so the press handler must run before the
 * move and release handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Pair of control pair like numeric up/down ctrl and panel
    /// with NudToCtrl() and CtrlToNud() to observe value synchronization between two controls.
    /// A user can control value of them by using scrolling or inputting number directly.
    /// </summary>
    public class NudCtrlPair
    {
        /// <summary>
        /// Control value display and manipulation by panel scrolling.
        /// </summary>
        private ReferenceFloat refMaxCtrlDisplayValueInternal;
        /// <summary>
        /// Optional external cap on the value that fills the bar. Assigning a new reference redraws
        /// the bar at once, because the value-to-width ratio depends on it.
        /// </summary>
        public ReferenceFloat refMaxCtrlDisplayValue
        {
            get { return refMaxCtrlDisplayValueInternal; }
            set
            {
                refMaxCtrlDisplayValueInternal = value;
                NudToCtrl();
            }
        }
        /// <summary>
        /// Value at which the bar is full: the smaller of nud.Maximum and the referenced float, or
        /// nud.Maximum when no reference is set. With Maximum 100 and a reference of 50, the bar
        /// fills at 50. Values above 50 are capped to full width by NudToCtrl, and a full-width
        /// drag gives only 50 in linear style.
        /// </summary>
        decimal maxCtrlDisplayValue
        {
            get
            {
                decimal val = nud.Maximum;
                if (refMaxCtrlDisplayValue!=null)
                    val = (decimal)refMaxCtrlDisplayValue.f;

                return Math.Min(nud.Maximum, val);
            }
        }


        /// <summary>
        /// Set when the user changes the nud while it has focus. It makes nud_LostFocus report the
        /// edit even after nud_ValueChanged has already moved valueSave to the new value.
        /// </summary>
        private bool nudValueModified = false;
        /// <summary>
        /// Stays null unless My3DUtil.CanAddMyNudControl is true and the created twin reports
        /// IsValid. Every use checks for null.
        /// </summary>
        private NudTwin nudTwin = null;

        private NumericUpDown nud;
        private Control ctrlParent;
        private Control ctrlChild;
        private NudResetter nudResetter;

        /// Range mapping between nud and ctrl 
        ///  0: linear
        ///  1: square
        /// -1: square root
        private int style;
        /// <summary>
        /// When true, each focused change of the nud fires onValueChanged at once. When false, only
        /// leaving the nud reports the edit.
        /// </summary>
        private bool doActionOnNudValueInput;

        /// Working paramters for scrolling
        private Point mousePoint;
        /// <summary>
        /// True once a left-button press has moved the bar. Release then only fires callbacks,
        /// while a release without movement jumps the bar to the cursor.
        /// </summary>
        private bool slided = false;
        /// <summary>
        /// Baseline for detecting a typed change. It is set on focus, by wheel steps, by reset, and
        /// by focused edits when doActionOnNudValueInput is true.
        /// </summary>
        private decimal valueSave;


        /// Working parameters to store value only when processing LMB click or scroll.
        private decimal valueOnLMBDown;
        private bool lmbDown = false;
        public bool LMBDown { get { return this.lmbDown; } }
        public bool useRMBClickFlag = false;
        private bool rmbClickedInternal = false;
        /// <summary>
        /// Reads false whenever useRMBClickFlag is off. Right presses then never block the move and
        /// release handlers, although the stored flag still changes.
        /// </summary>
        private bool rmbClicked
        {
            get
            {
                if (!useRMBClickFlag) return false;
                return rmbClickedInternal;
            }
            set
            {
                rmbClickedInternal = value;
            }
        }

        public NudCtrlPair(NumericUpDown nud, Control ctrlParent, Control ctrlChild, int style) :
            this(nud, ctrlParent, ctrlChild, style, true)
        {
        }
        /// <summary>
        /// Tags the two bar controls for GraphicForm and hooks focus, value, key and mouse events.
        /// Both bar controls feed the same handlers, so a click on the inner bar behaves like one
        /// on the outer bar. The last step sizes the bar to the nud's starting value.
        /// </summary>
        public NudCtrlPair(NumericUpDown nud, Control ctrlParent, Control ctrlChild, int style, bool doActionOnNudValueInput)
        {
            this.nud = nud;

            if (My3DUtil.CanAddMyNudControl)
            {
                NudTwin nudTwin = new NudTwin(nud);
                if(nudTwin.IsValid)
                {
                    this.nudTwin = nudTwin;
                    nudTwin.valueChanged += OnNudTwinValueChaged;
                    nudTwin.reset += ResetValue;
                }
            }

            this.ctrlParent = ctrlParent;
            this.ctrlChild = ctrlChild;
            this.ctrlParent.Tag = GraphicForm.ValueBarTagBottom;
            this.ctrlChild.Tag = GraphicForm.ValueBarTagTop;

            this.style = style;
            this.doActionOnNudValueInput = doActionOnNudValueInput;
            
            // The resetter is built from the current value, and ONNudReset is registered as its
            // callback; ResetValue later triggers it.
            nudResetter = new NudResetter(this.nud, (float)this.nud.Value, new NudResetter.OnNudReset(ONNudReset), false);
            this.nud.GotFocus += new System.EventHandler(this.nud_GotFocus);
            this.nud.LostFocus += new System.EventHandler(this.nud_LostFocus);
            this.nud.ValueChanged += new System.EventHandler(this.nud_ValueChanged);


            this.ctrlChild.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ctrlChild_MouseDown);
            this.ctrlChild.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ctrlChild_MouseMove);
            this.ctrlChild.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctrlChild_MouseUp);
            this.ctrlParent.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ctrlParent_MouseDown);
            this.ctrlParent.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ctrlParent_MouseMove);
            this.ctrlParent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctrlParent_MouseUp);
            this.ctrlParent.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.ctrl_MouseWheel);
            this.ctrlChild.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.ctrl_MouseWheel);

            this.nud.KeyDown += new KeyEventHandler(nud_KeyDown);
            NudToCtrl();
        }

        /// <summary>
        /// Modify Maximum property of nud to match the changed value from another.
        /// </summary>
        /// <param name="maxNudValue">new maximum value of nud.</param>
        public void OnNudMaxValueChanged(decimal maxNudValue)
        {
            // Setting Maximum below Value makes NumericUpDown pull Value down itself, so the old
            // value is saved first. With the maximum going from 100 to 50 and a value of 80,
            // newVal is 50 and differs from 80. SetValue is then forced to run its callbacks even
            // though the nud already reads 50. If the value did not change, only the bar is
            // redrawn, since its scale moved.
            if (maxNudValue != this.nud.Maximum)
            {
                decimal valOld = this.nud.Value;
                this.nud.Maximum = maxNudValue;
                decimal newVal = Math.Min(maxNudValue, this.nud.Value);
                if (newVal != valOld)
                {
                    this.nud.Value = newVal;
                    this.SetValue((float)newVal, true, true);
                }
                else this.NudToCtrl();
            }
        }

        private void nud_KeyDown(object sender, KeyEventArgs e)
        {
            // End and Return are marked handled and suppressed, so the nud never processes these
            // two keys.
            if (e.KeyCode == Keys.End || e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }


        public void SetActive()
        {
            this.nud.Enabled = true;
            this.ctrlParent.Enabled = true;
            this.ctrlChild.Enabled = true;
        }
        public void SetInactive()
        {
            this.nud.Enabled = false;
            this.ctrlParent.Enabled = false;
            this.ctrlChild.Enabled = false;
        }
        /// <summary>
        /// Reads the nud directly; the bar's width is never consulted.
        /// </summary>
        public float GetValue()
        {
            return (float)nud.Value;
        }

        public bool SetValue(float valueIn)
        {
            return SetValue(valueIn, true);
        }
        public bool SetValue(float valueIn, bool fireValueChangeEvent)
        {
            return SetValue(valueIn, fireValueChangeEvent, false);
        }
        /// <summary>
        /// Clamps the input to the nud's range, writes it and redraws the bar. It returns false,
        /// with no callbacks, when the clamped value already equals the nud's value, unless
        /// ignoreValuechecking forces the write. Input 150 with range 0..100 stores 100. Callbacks
        /// run in order: onValueChanged, onValueChanged2, then onValueChangeFinished.
        /// </summary>
        public bool SetValue(float valueIn, bool fireValueChangeEvent, bool ignoreValuechecking)
        {
            decimal valueToBeSet = (decimal)valueIn;
            // bound check
            valueToBeSet = Math.Max(nud.Minimum, valueToBeSet);
            valueToBeSet = Math.Min(nud.Maximum, valueToBeSet);
            if (nud.Value != valueToBeSet || ignoreValuechecking)
            {
                nud.Value = valueToBeSet;
                NudToCtrl();
                if (fireValueChangeEvent)
                {
                    // ValueToWindow and OnValueChanged call
                    if (onValueChanged != null) onValueChanged();
                    if (onValueChanged2 != null) onValueChanged2(this);
                    if (onValueChangeFinished != null) onValueChangeFinished();
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Scales the distance from Minimum by (1 + increament) and clamps to the range. With
        /// Minimum 0, value 10 and 0.1, the result is 11; with -0.1 it is 9. Within 0.001 of
        /// Minimum, a positive step jumps to Minimum + 0.0011, so the next call takes the scaling
        /// path. A zero or negative step pins the value to Minimum. No callbacks are fired here.
        /// </summary>
        public void AdjustValue(float increament)
        {
            if (nud.Value - nud.Minimum > 0.001M)
            {
                decimal adjustedValue = nud.Minimum + (nud.Value - nud.Minimum) * (1M + (decimal)increament);
                adjustedValue = Math.Max(nud.Minimum, adjustedValue);
                adjustedValue = Math.Min(nud.Maximum, adjustedValue);
                nud.Value = adjustedValue;
                NudToCtrl();
                return;
            }
            if(increament>0)
            {
                decimal adjustedValue = nud.Minimum + 0.0011M;
                adjustedValue = Math.Max(nud.Minimum, adjustedValue);
                adjustedValue = Math.Min(nud.Maximum, adjustedValue);
                nud.Value = adjustedValue;
                NudToCtrl();
                return;
            }
            nud.Value = nud.Minimum;
            NudToCtrl();
        }


        public delegate void OnValueChanged();
        public delegate void OnValueChanged2(object sender);
        public delegate void OnInputValueChanged();
        public delegate void OnInputValueChanged2(object sender);
        public delegate void OnScrolled();
        public delegate void OnValueChangeFinished();
        public delegate void OnValueChangeOnScrolling();
        public delegate void OnValueChangeOnScrolling2(object sender);
        public delegate void OnMouseRightButtongDown();
        public OnValueChanged onValueChanged;
        public OnValueChanged2 onValueChanged2;
        public OnInputValueChanged onInputValueChanged;
        public OnInputValueChanged2 onInputValueChanged2;
        public OnScrolled onScrolled;
        public OnValueChangeFinished onValueChangeFinished;
        public OnValueChangeOnScrolling onValueChangeOnScrolling;
        public OnValueChangeOnScrolling2 onValueChangeOnScrolling2;
        public OnMouseRightButtongDown onMouseRightButtongDown;

        /// <summary>
        /// The inner bar's handlers forward to the outer bar's handlers with the inner control's
        /// coordinates. Only the change in X between events is used for dragging. A plain click
        /// reads e.X directly, and the two controls share a left edge when the inner bar sits at
        /// the outer bar's left.
        /// </summary>
        private void ctrlChild_MouseDown(object sender, MouseEventArgs e) { ctrlParent_MouseDown(sender, e); }
        private void ctrlChild_MouseMove(object sender, MouseEventArgs e) { ctrlParent_MouseMove(sender, e); }
        private void ctrlChild_MouseUp(object sender, MouseEventArgs e) { ctrlParent_MouseUp(sender, e); }
        /// <summary>
        /// A left press starts a gesture by clearing the flags and recording the position and
        /// value. Any other button marks a right click and calls onMouseRightButtongDown if set.
        /// Without that callback, a press during a slid left drag with useRMBClickFlag on restores
        /// the press-time value through SetValue, which fires the usual callbacks. Later moves and
        /// the release are then ignored.
        /// </summary>
        private void ctrlParent_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                lmbDown = true;
                rmbClicked = false;
                slided = false;
                mousePoint = new Point(e.X, e.Y);
                valueOnLMBDown = nud.Value;
            }
            else if (e.Button != MouseButtons.Left)
            {
                rmbClicked = true;
                if (onMouseRightButtongDown != null)
                {
                    onMouseRightButtongDown();
                }
                else
                {
                    if (lmbDown && slided)
                    {
                        if (useRMBClickFlag)
                        {
                            if (valueOnLMBDown != nud.Value)
                            {
                                SetValue((float)valueOnLMBDown, true);
                            }
                        }
                    }
                }
            }
        }
        private void ctrlParent_MouseMove(object sender, MouseEventArgs e)
        {
            // Checks the held-button bit, not equality, so a drag with other buttons also held
            // still moves the bar.
            if (rmbClicked) return;
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // Moves the inner width by the horizontal mouse change, clamped to 0..outer width.
                // CtrlToNud(true) then converts the width and fires scrolling callbacks. The
                // position is updated even when dx is 0, so small moves are never counted twice.
                int dx = e.X - mousePoint.X;
                if (dx != 0)
                {
                    slided = true;
                    int v = ctrlChild.Width + dx;
                    v = Math.Max(0, v);
                    v = Math.Min(ctrlParent.Width, v);
                    ctrlChild.Width = v;
                    CtrlToNud(true);
                    if (onScrolled != null)
                        onScrolled();
                }
                mousePoint = new Point(e.X, e.Y);
            }
        }
        /// <summary>
        /// After a drag the value is already set, so release only fires the finishing callbacks. A
        /// click without a drag sets the width to the clamped cursor X and converts it. Callbacks
        /// fire only if the width really changed.
        /// </summary>
        private void ctrlParent_MouseUp(object sender, MouseEventArgs e)
        {
            if (rmbClicked) return;
            if (e.Button == MouseButtons.Left)
            {
                if (slided)
                {
                    // ValueToWindow and OnValueChanged call
                    if (onValueChanged != null) onValueChanged();
                    if (onValueChanged2 != null) onValueChanged2(this);
                    if (onValueChangeFinished != null) onValueChangeFinished();
                }
                else
                {
                    int v = e.X;
                    // bound check
                    v = Math.Max(0, v);
                    v = Math.Min(ctrlParent.Width, v);
                    if (ctrlChild.Width != v)
                    {
                        ctrlChild.Width = v;
                        CtrlToNud();
                        // ValueToWindow and OnValueChanged call
                        if (onValueChanged != null) onValueChanged();
                        if (onValueChanged2 != null) onValueChanged2(this);
                        if (onValueChangeFinished != null) onValueChangeFinished();
                    }
                }
                lmbDown = false;
            }
        }
        private void nud_GotFocus(object sender, EventArgs e)
        {
            valueSave = nud.Value;
        }
        /// <summary>
        /// Runs when the nud loses focus. It reports the typed value through the input callbacks
        /// when the value differs from valueSave or when a focused change set nudValueModified.
        /// </summary>
        private void nud_LostFocus(object sender, EventArgs e)
        {
            // this process ensures to invoke onInputValueChanged only after finishing editing.
            nud.Value = nud.Value;
            // Focus still inside the nud means editing is not finished, so nothing is reported
            // yet.
            if (nud.ContainsFocus)
            {
                return;
            }
            if (valueSave != nud.Value || nudValueModified)
            {
                nudValueModified = false;
                NudToCtrl();
                if (onInputValueChanged != null) onInputValueChanged();
                if (onInputValueChanged2 != null) onInputValueChanged2(this);
                if (onValueChangeFinished != null) onValueChangeFinished();
            }
        }
        /// <summary>
        /// Delegates to the resetter, whose callback ONNudReset does the redraw and notification.
        /// </summary>
        private void ResetValue()
        {
            if (this.nudResetter != null)
                this.nudResetter.Reset();
        }
        /// <summary>
        /// Reacts only to changes made while the nud holds focus. Programmatic writes from
        /// SetValue, the wheel or CtrlToNud normally happen without focus and fire their own
        /// callbacks instead.
        /// </summary>
        private void nud_ValueChanged(object sender, EventArgs e)
        {
            if (nud.ContainsFocus)
            {
                NudToCtrl();
                nudValueModified = true;
                // ValueToWindow and OnValueChanged call
                if (doActionOnNudValueInput)
                {
                    valueSave = nud.Value;
                    if (onValueChanged != null) onValueChanged();
                    if (onValueChanged2 != null) onValueChanged2(this);
                    if (onValueChangeFinished != null) onValueChangeFinished();
                }
            }
        }
        /// <summary>
        /// Resetter callback. It takes the reset value as the new baseline so the next focus loss
        /// does not report it again, and hands focus to the twin when one exists. It then redraws
        /// and fires the input callbacks, but not onValueChangeFinished.
        /// </summary>
        private void ONNudReset(NumericUpDown nud)
        {
            valueSave = this.nud.Value;

            if (this.nudTwin != null)
                this.nudTwin.PassFocus();

            nudValueModified = false;
            NudToCtrl();
            if (onInputValueChanged != null) onInputValueChanged();
            if (onInputValueChanged2 != null) onInputValueChanged2(this);
        }
        /// <summary>
        /// Ignored while the nud has focus. Integer nuds step by 1 per notch, and a step that would
        /// leave the range is dropped, so 100 with Maximum 100 stays 100. Decimal nuds scale by
        /// 1.01 or 0.99, so 2.00 becomes 2.02 or 1.98. A scaled value outside the range is also
        /// dropped, not clamped.
        /// </summary>
        private void ctrl_MouseWheel(object sender, MouseEventArgs e)
        {
            if (nud.ContainsFocus) return;

            if (nud.DecimalPlaces == 0)
            {
                decimal val = nud.Value + (decimal)((e.Delta > 0) ? 1 : -1);
                if (val >= nud.Minimum && val <= nud.Maximum)
                {
                    nud.Value = val;
                    valueSave = nud.Value;
                    NudToCtrl();
                    if (onInputValueChanged != null) onInputValueChanged();
                    if (onInputValueChanged2 != null) onInputValueChanged2(this);
                }
            }
            else
            {
                decimal ratio;
                if (e.Delta > 0)
                    ratio = 1.01M;
                else
                    ratio = 0.99M;
                // Any exception from the product or the assignment is swallowed, and the value is
                // left unchanged.
                try
                {
                    decimal val = ratio * nud.Value;
                    if (val >= nud.Minimum && val <= nud.Maximum)
                    {
                        nud.Value = val;
                        valueSave = nud.Value;
                        NudToCtrl();
                        if (onInputValueChanged != null) onInputValueChanged();
                        if (onInputValueChanged2 != null) onInputValueChanged2(this);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Sets the inner width to p times the outer width, rounded and capped at full width.
        /// Linear uses the fraction of the range: 25 in 0..100 gives p 0.25, and a width of 200
        /// gives 50. Square takes the square root of the fraction, so 25 gives p 0.5. With a
        /// negative Minimum, zero sits at mid-bar and each side uses its own half. In -100..100,
        /// -25 gives 0.25 and 25 gives 0.75. Square root squares the fraction, so 50 gives p 0.25.
        /// </summary>
        public void NudToCtrl()
        {
            float p = 0.0f;
            float v;
            switch (style)
            {
                case 0: // Linear
                    p = (float)(nud.Value - nud.Minimum) / (float)(maxCtrlDisplayValue - nud.Minimum);
                    break;
                case 1: // Square
                    if (nud.Minimum >= 0.0M)
                    {
                        v = (float)(nud.Value - nud.Minimum) / (float)(maxCtrlDisplayValue - nud.Minimum);
                        p = (float)System.Math.Sqrt(v);
                    }
                    else
                    {
                        if (nud.Value < 0.0M)
                        {
                            v = (float)(nud.Value - 0M) / (float)(nud.Minimum - 0M);
                            p = (1.0f - (float)System.Math.Sqrt(v)) / 2.0f;
                        }
                        else
                        {
                            v = (float)(nud.Value - 0M) / (float)(maxCtrlDisplayValue - 0M);
                            p = (1.0f + (float)System.Math.Sqrt(v)) / 2.0f;
                        }
                    }
                    break;
                case -1: // Square root
                    v = (float)(nud.Value - nud.Minimum) / (float)(maxCtrlDisplayValue - nud.Minimum);
                    p = v * v;
                    break;
            }
            // Adding 0.5 before the int cast rounds non-negative products to the nearest pixel.
            // The cap keeps values above maxCtrlDisplayValue at full width.
            int w = Math.Min(ctrlParent.Width, (int)(p * ctrlParent.Width + 0.5f));
            ctrlChild.Width = w;
        }
        private void CtrlToNud()
        {
            CtrlToNud(false);
        }
        /// <summary>
        /// Inverse of NudToCtrl, with p as inner width over outer width. Dragging passes scrolling
        /// true so the on-scrolling callbacks fire. Integer nuds fire them only when the integer
        /// value actually changes, while decimal nuds fire them on every call.
        /// </summary>
        private void CtrlToNud(bool scrolling)
        {
            if (nud.DecimalPlaces == 0)
            {
                float p = (float)ctrlChild.Width / (float)ctrlParent.Width;
                float v = 0.0f;
                switch (style)
                {
                    case 0: // Linear
                        // With width 50 of 200 (p 0.25) in 0..100, linear gives 25 and square
                        // gives p²·100 = 6.25. Square root gives √0.25·100 = 50. In -100..100 with
                        // square style, p 0.25 maps to 2·(0.25-0.5) = -0.5, and 0.25·-100 gives
                        // -25.
                        v = (float)nud.Minimum + p * (float)(maxCtrlDisplayValue - nud.Minimum);
                        break;
                    case 1: // Square
                        if (nud.Minimum >= 0.0M)
                        {
                            v = (float)nud.Minimum + p * p * (float)(maxCtrlDisplayValue - nud.Minimum);
                        }
                        else
                        {
                            v = 2.0f * (p - 0.5f);
                            if (v < 0.0f)
                                v = 0.0f + v * v * (float)nud.Minimum;
                            else
                                v = 0.0f + v * v * (float)maxCtrlDisplayValue;
                        }
                        break;
                    case -1: // Square root
                        v = (float)nud.Minimum + (float)System.Math.Sqrt(p) * (float)(maxCtrlDisplayValue - nud.Minimum);
                        break;
                }
                int oldNudValue = (int)nud.Value;
                // Adding half the sign before truncation rounds half away from zero. 6.25 becomes
                // 6, 6.5 becomes 7, and -25.5 becomes -26.
                My3DUtil.SetNudControlValue((int)(0.5f * System.Math.Sign(v) + v), nud);
                nud.Value = nud.Value;
                if (scrolling && (int)nud.Value != oldNudValue)
                {
                    if (onValueChangeOnScrolling != null) onValueChangeOnScrolling();
                    if (onValueChangeOnScrolling2 != null) onValueChangeOnScrolling2(this);
                }
            }
            else
            {
                // Same curves as the integer branch, but the float result goes to the nud without
                // rounding.
                float p = (float)ctrlChild.Width / (float)ctrlParent.Width;
                float v = 0.0f;
                switch (style)
                {
                    case 0: // Linear
                        My3DUtil.SetNudControlValue((float)nud.Minimum + p * (float)(maxCtrlDisplayValue - nud.Minimum), nud);
                        break;
                    case 1: // Square
                        if (nud.Minimum >= 0.0M)
                        {
                            My3DUtil.SetNudControlValue((float)nud.Minimum + p * p * (float)(maxCtrlDisplayValue - nud.Minimum), nud);
                        }
                        else
                        {
                            v = 2.0f * (p - 0.5f);
                            if (v < 0.0f)
                                v = 0.0f + v * v * (float)nud.Minimum;
                            else
                                v = 0.0f + v * v * (float)maxCtrlDisplayValue;
                            My3DUtil.SetNudControlValue(v, nud);
                        }
                        break;
                    case -1: // Square root
                        My3DUtil.SetNudControlValue((float)nud.Minimum + (float)System.Math.Sqrt(p) * (float)(maxCtrlDisplayValue - nud.Minimum), nud);
                        break;
                }
                nud.Value = nud.Value;
                if (scrolling)
                {
                    if (onValueChangeOnScrolling != null) onValueChangeOnScrolling();
                    if (onValueChangeOnScrolling2 != null) onValueChangeOnScrolling2(this);
                }
            }
        }

        /// <summary>
        /// Twin change handler. It clears the pending-edit flag, redraws and fires the input and
        /// finishing callbacks.
        /// </summary>
        private void OnNudTwinValueChaged()
        {
            nudValueModified = false;
            NudToCtrl();
            if (onInputValueChanged != null) onInputValueChanged();
            if (onInputValueChanged2 != null) onInputValueChanged2(this);
            if (onValueChangeFinished != null) onValueChangeFinished();
        }
    }

    /// <summary>
    /// Pair of control pair like textbox and panel
    /// with TxtToCtrl() and CtrlToTxt() to observe value synchronization between two controls.
    /// A user can change the value of them by using scrolling or inputting number directly.
    /// </summary>
    public class TxtCtrlPair
    {
        /// <summary>
        /// Clamped on both read and write, so the text box value never leaves Minimum..Maximum
        /// through this property. Writing also redraws the bar.
        /// </summary>
        public float Value
        {
            get { return Math.Min(this.Maximum, Math.Max(this.Minimum, ntxt.Value)); }
            set {
                ntxt.Value = Math.Min(this.Maximum, Math.Max(this.Minimum, value));
                TxtToCtrl();
            }
        }

        /// <summary>
        /// Defaults give a 0..1 range, and the constructor always replaces them.
        /// </summary>
        private float Minimum = 0.0f;
        private float Maximum = 1.0f;
        /// <summary>
        /// A NaN reset value turns off reset-on-right-click and leaves right presses to
        /// onMouseRightButtongDown.
        /// </summary>
        private float resetValue;

        public NumericalTextBox ntxt;
        private Control ctrlParent;
        private Control ctrlChild;

        public BaseGraphicWindow graphicWindow;
        public bool steppingDisabled;
        public bool valueDirReversed = false;

        private int integerPlaces;
        private int decimalPlaces;
        /// Range mapping between nud and ctrl 
        ///  0: linear
        ///  1: square
        /// -1: square root
        private int style;

        /// Working paramters for scrolling
        private System.Drawing.Point mousePoint;
        private bool slided = false;
        private decimal valueSave;

        /// Working parameters to store value only when processing LMB click or scroll.
        private bool lmbDown = false;
        public bool LMBDown { get { return this.lmbDown; } }
        public bool useRMBClickFlag = false;
        private bool rmbClickedInternal = false;
        private bool rmbClicked
        {
            get
            {
                if (!useRMBClickFlag) return false;
                return rmbClickedInternal;
            }
            set
            {
                rmbClickedInternal = value;
            }
        }

        private AnimationDesignForm mainForm;

        
        /// <summary>
        /// Creates the NumericalTextBox over txt and sets its input rules. It subscribes to the
        /// box's exit event, tags the bar controls, and hooks only mouse down, move and up. No
        /// wheel or focus handlers are attached. The bar is finally sized to Value, which is the
        /// starting 0 clamped into Minimum..Maximum.
        /// </summary>
        public TxtCtrlPair(AnimationDesignForm mainForm, TextBox txt, int integerPlaces, int decimalPlaces, bool allowNegative, Control ctrlParent, Control ctrlChild, int style, float Minimum, float Maximum, float resetValue)
        {
            this.mainForm = mainForm;
            ntxt = new NumericalTextBox(txt, (AnimationDesignForm)null, decimalPlaces);
            ntxt.Value = 0.0f;
            ntxt.pureNumericalOnly = true;
            ntxt.integerPlaces = integerPlaces;
            ntxt.allowNegative = allowNegative;
            ntxt.onExitWithValueChanged += new NumericalTextBox.OnExitWithValueChanged(OnExitWithValueChanged);
            this.integerPlaces = integerPlaces;
            this.decimalPlaces = decimalPlaces;

            this.ctrlParent = ctrlParent;
            this.ctrlChild = ctrlChild;
            this.ctrlParent.Tag = GraphicForm.ValueBarTagBottom;
            this.ctrlChild.Tag = GraphicForm.ValueBarTagTop;

            this.style = style;
            this.Minimum = Minimum;
            this.Maximum = Maximum;
            this.resetValue = resetValue;

            this.ctrlChild.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ctrlChild_MouseDown);
            this.ctrlChild.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ctrlChild_MouseMove);
            this.ctrlChild.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctrlChild_MouseUp);
            this.ctrlParent.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ctrlParent_MouseDown);
            this.ctrlParent.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ctrlParent_MouseMove);
            this.ctrlParent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctrlParent_MouseUp);

            TxtToCtrl();
        }

        public void RefreshDisplay()
        {
            ntxt.RefreshDisplay();
        }

        /// <summary>
        /// Called when the user leaves the text box after changing it. onValueChanged3 runs before
        /// the assignment so it receives the old and new clamped values. With range 0..1, current
        /// 0.3 and typed 1.5, it gets (0.3, 1.0). The Value assignment redraws the bar, then
        /// onValueChanged and onValueChanged2 fire.
        /// </summary>
        private void OnExitWithValueChanged(NumericalTextBox ntxt, float val)
        {
            if (onValueChanged3 != null)
            {
                onValueChanged3(this.Value, Math.Min(this.Maximum, Math.Max(this.Minimum, val)));
            }

            this.Value = Math.Min(this.Maximum, Math.Max(this.Minimum, val));
            TxtToCtrl();
            // ValueToWindow and OnValueChanged call
            if (onValueChanged != null) onValueChanged();
            if (onValueChanged2 != null) onValueChanged2(this);
        }

        public delegate void OnValueChanged();
        public delegate void OnValueChanged2(object sender);
        public delegate void OnValueChanged3(float valOld, float valNew);
        public delegate void OnInputValueChanged();
        public delegate void OnInputValueChanged2(object sender);
        public delegate void OnScrolled();
        public delegate void OnValueChangeFinished();
        public delegate void OnValueChangeOnScrolling();
        public delegate void OnValueChangeOnScrolling2(object sender);
        public delegate void OnMouseLeftButtongDown();
        public delegate void OnMouseRightButtongDown();
        public OnValueChanged onValueChanged;
        public OnValueChanged2 onValueChanged2;
        public OnValueChanged3 onValueChanged3;
        public OnInputValueChanged onInputValueChanged;
        public OnInputValueChanged2 onInputValueChanged2;
        public OnScrolled onScrolled;
        public OnValueChangeFinished onValueChangeFinished;
        public OnValueChangeOnScrolling onValueChangeOnScrolling;
        public OnValueChangeOnScrolling2 onValueChangeOnScrolling2;
        public OnMouseLeftButtongDown onMouseLeftButtongDown;
        public OnMouseRightButtongDown onMouseRightButtongDown;
        private void ctrlChild_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) { ctrlParent_MouseDown(sender, e); }
        private void ctrlChild_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) { ctrlParent_MouseMove(sender, e); }
        private void ctrlChild_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) { ctrlParent_MouseUp(sender, e); }
        /// <summary>
        /// A left press starts a gesture. If onMouseLeftButtongDown is set, it is called after the
        /// gesture state is recorded. Other buttons either restore resetValue and fire only
        /// onValueChanged, or call onMouseRightButtongDown when resetValue is NaN. Either way,
        /// rmbClicked is set only when one of these happens.
        /// </summary>
        private void ctrlParent_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                lmbDown = true;
                rmbClicked = false;
                slided = false;
                this.mousePoint = new System.Drawing.Point(e.X, e.Y);
                if (onMouseLeftButtongDown != null)
                {
                    onMouseLeftButtongDown();
                    return;
                }
            }
            else if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                if (!float.IsNaN(resetValue))
                {
                    rmbClicked = true;
                    this.Value = resetValue;
                    if (onValueChanged != null) onValueChanged();
                }
                else if (onMouseRightButtongDown != null)
                {
                    rmbClicked = true;
                    onMouseRightButtongDown();
                }
            }
        }
        /// <summary>
        /// Same drag logic as NudCtrlPair: the width moves by the mouse change and is clamped to
        /// 0..outer width, then CtrlToTxt(true) converts it.
        /// </summary>
        private void ctrlParent_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (rmbClicked) return;
            if ((e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left)
            {
                int dx = e.X - this.mousePoint.X;
                if (dx != 0)
                {
                    slided = true;
                    int v = ctrlChild.Width + dx;
                    // bound check
                    v = Math.Max(0, v);
                    v = Math.Min(ctrlParent.Width, v);
                    ctrlChild.Width = v;
                    CtrlToTxt(true);
                    if (onScrolled != null) onScrolled();
                }
                this.mousePoint = new System.Drawing.Point(e.X, e.Y);
            }
        }
        /// <summary>
        /// A drag only fires the finishing callbacks on release. A click jumps the bar to the
        /// cursor and fires them only when the width changed.
        /// </summary>
        private void ctrlParent_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (rmbClicked) return;
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (slided)
                {
                    // ValueToWindow and OnValueChanged call
                    if (onValueChanged != null) onValueChanged();
                    if (onValueChanged2 != null) onValueChanged2(this);
                    if (onValueChangeFinished != null) onValueChangeFinished();
                }
                else
                {
                    int v = e.X;
                    // bound check
                    v = Math.Max(0, v);
                    v = Math.Min(ctrlParent.Width, v);
                    if (ctrlChild.Width != v)
                    {
                        ctrlChild.Width = v;
                        CtrlToTxt();
                        // ValueToWindow and OnValueChanged call
                        if (onValueChanged != null) onValueChanged();
                        if (onValueChanged2 != null) onValueChanged2(this);
                        if (onValueChangeFinished != null) onValueChangeFinished();
                    }
                }
                lmbDown = false;
            }
        }



        /// <summary>
        /// Same width mapping as NudToCtrl, but Maximum fills the bar because there is no separate
        /// display cap. In -1..1 with square style, 0.25 gives (1+0.5)/2 = 0.75 of the width.
        /// </summary>
        public void TxtToCtrl()
        {
            float p = 0.0f;
            float v;
            switch (style)
            {
                case 0: // Linear
                    p = (float)(this.Value - this.Minimum) / (float)(this.Maximum - this.Minimum);
                    break;
                case 1: // Square
                    if (Minimum >= 0.0f)
                    {
                        v = (float)(this.Value - this.Minimum) / (float)(this.Maximum - this.Minimum);
                        p = (float)System.Math.Sqrt(v);
                    }
                    else
                    {
                        if (this.Value < 0.0f)
                        {
                            v = (float)(this.Value - 0f) / (float)(this.Minimum - 0f);
                            p = (1.0f - (float)System.Math.Sqrt(v)) / 2.0f;
                        }
                        else
                        {
                            v = (float)(this.Value - 0f) / (float)(this.Maximum - 0f);
                            p = (1.0f + (float)System.Math.Sqrt(v)) / 2.0f;
                        }
                    }
                    break;
                case -1: // Square root
                    v = (float)(this.Value - this.Minimum) / (float)(this.Maximum - this.Minimum);
                    p = v * v;
                    break;
            }
            int w = Math.Min(ctrlParent.Width, (int)(p * ctrlParent.Width + 0.5f));
            ctrlChild.Width = w;
        }
        private void CtrlToTxt()
        {
            CtrlToTxt(false);
        }
        /// <summary>
        /// Integer mode rounds half away from zero and clamps to the truncated range bounds. Range
        /// 0..10, linear, with width 37 of 100 gives 3.7, which becomes 4. Decimal mode starts from
        /// NaN, so an unknown style leaves the text unchanged. The decimal branch still fires the
        /// scrolling callbacks when scrolling is true.
        /// </summary>
        private void CtrlToTxt(bool scrolling)
        {
            if (decimalPlaces == 0)
            {
                float p = (float)ctrlChild.Width / (float)ctrlParent.Width;
                float v = 0.0f;
                switch (style)
                {
                    case 0: // Linear
                        v = (float)this.Minimum + p * (float)(this.Maximum - this.Minimum);
                        break;
                    case 1: // Square
                        if (Minimum >= 0.0)
                        {
                            v = (float)this.Minimum + p * p * (float)(this.Maximum - this.Minimum);
                        }
                        else
                        {
                            v = 2.0f * (p - 0.5f);
                            if (v < 0.0f)
                                v = 0.0f + v * v * (float)this.Minimum;
                            else
                                v = 0.0f + v * v * (float)this.Maximum;
                        }
                        break;
                    case -1: // Square root
                        v = (float)this.Minimum + (float)System.Math.Sqrt(p) * (float)(this.Maximum - this.Minimum);
                        break;
                }
                // The old value is truncated the same way as the new one. A drag then counts only
                // whole-number changes as scrolling steps.
                int oldNudValue = (int)this.Value;
                int val = (int)(0.5f * System.Math.Sign(v) + v);
                val = Math.Max((int)Minimum, Math.Min((int)Maximum, val));
                ntxt.Value = Math.Min(this.Maximum, Math.Max(this.Minimum, val));
                if (scrolling && val != oldNudValue)
                {
                    if (onValueChangeOnScrolling != null) onValueChangeOnScrolling();
                    if (onValueChangeOnScrolling2 != null) onValueChangeOnScrolling2(this);
                }
            }
            else
            {
                float p = (float)ctrlChild.Width / (float)ctrlParent.Width;
                float v = float.NaN;
                switch (style)
                {
                    case 0: // Linear
                        v = (float)this.Minimum + p * (float)(this.Maximum - this.Minimum);
                        break;
                    case 1: // Square
                        if (Minimum >= 0.0f)
                        {
                            v = (float)this.Minimum + p * p * (float)(this.Maximum - this.Minimum);
                        }
                        else
                        {
                            float value =  2.0f * (p - 0.5f);
                            if (value < 0.0f)
                                value = 0.0f + value * value * (float)this.Minimum;
                            else
                                value = 0.0f + value * value * (float)this.Maximum;
                            v = value;
                        }
                        break;
                    case -1: // Square root
                        v = (float)this.Minimum + (float)System.Math.Sqrt(p) * (float)(this.Maximum - this.Minimum);
                        break;
                }
                if (!float.IsNaN(v))
                {
                    // The result is clamped before it is written, so rounding in the float curves
                    // cannot push it past either bound.
                    v = Math.Max(this.Minimum, Math.Min(this.Maximum, v));
                    ntxt.Value = Math.Min(this.Maximum, Math.Max(this.Minimum, v));
                }
                if (scrolling)
                {
                    if (onValueChangeOnScrolling != null) onValueChangeOnScrolling();
                    if (onValueChangeOnScrolling2 != null) onValueChangeOnScrolling2(this);
                }
            }
        }
    }
}
