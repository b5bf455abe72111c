/*
 * Keeps a float in valInternal and renders it into a TextBox, either as a plain fixed-decimal
 * number or as a string in the unit chosen by the AbstractGraphicWindow flags, and reads typed
 * text back the same way. txt_KeyPress filters typing by mode and marks that input was made. The
 * value is taken only when focus leaves or Return is pressed: txt_LostFocus parses the text,
 * checks refMinValue, raises beforeValueChanged, stores the value and then raises the three exit
 * callbacks in order. strPrev, set when focus arrives, is the text compared against to decide
 * whether anything changed. When a form is given, a unit change re-renders the stored value.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Wraps a TextBox so it holds a float length and shows it as text in the current unit, like
    /// NumericalComboBox does for a combo box. The float in valInternal is the source of truth.
    /// </summary>
    public class NumericalTextBox
    {
        /// <summary>
        /// The three exit callbacks are raised in declaration order, after the new value is stored;
        /// in this class the third one is always passed valIsNull false.
        /// </summary>
        public delegate void OnExitWithValueChanged(NumericalTextBox ntxt, float val);
        public OnExitWithValueChanged onExitWithValueChanged;
        public delegate void OnExitWithValueChanged1(NumericalTextBox ntxt);
        public OnExitWithValueChanged1 onExitWithValueChanged1;
        public delegate void OnExitWithValueChanged2(NumericalTextBox ntxt, float val, bool valIsNull, ReferenceFloat valPrev);
        public OnExitWithValueChanged2 onExitWithValueChanged2;
        /// <summary>
        /// Raised when a typed value is accepted, before it is stored, so listeners can still read
        /// the old Value; valPrev is null when the old text did not parse.
        /// </summary>
        public delegate void BeforeValueChanged(NumericalTextBox ntxt, float val, ReferenceFloat valPrev);
        public BeforeValueChanged beforeValueChanged;

        /// <summary>
        /// Each constructed box adds itself here; nothing in this class removes it.
        /// </summary>
        public static ArrayList NumericalTextBoxCotrols = new ArrayList();
        public TextBox txt;
        /// <summary>
        /// A negative value means no fixed precision: digiNumOnly then shows no decimals,
        /// pureNumericalOnly shows four, and unit mode passes the negative value on to
        /// ConvertFloatValueToUnitString.
        /// </summary>
        public int presentDecimalPlaces;
        /// <summary>
        /// Used only by the digiNumOnly key filter, which falls back to 8 when this is zero or
        /// less.
        /// </summary>
        public int integerPlaces = 8;
        /// <summary>
        /// When set, the text is emptied on every focus loss after any value is taken, and neither
        /// unit changes nor unparseable input rewrite the text.
        /// </summary>
        public bool clearContentsAfterUsed = false;
        public bool pureNumericalOnly = false;
        /// <summary>
        /// Only digits and one dot may be typed (integerPlaces and presentDecimalPlaces limit them); the text
        /// is read as a plain number.
        /// </summary>
        public bool digiNumOnly = false;
        public bool allowNegative = true;
        /// <summary>
        /// Set by any key the filter lets through, so typing that ends on the same text as before
        /// still counts as an entry on focus loss.
        /// </summary>
        private bool valueInputMade = false;
        /// <summary>
        /// Parsed values below this are rejected and the stored value is shown again; null means no
        /// lower bound.
        /// </summary>
        public ReferenceFloat refMinValue = null;
        private float valInternal;
        string strPrev = string.Empty;

        public bool Enabled
        {
            get { return this.txt.Enabled; }
            set { this.txt.Enabled = value; }
        }

        public float Value
        {
            get { return this.valInternal; }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// The number the box text reads now (null when it does not parse), without storing it.
        /// </summary>
        public ReferenceFloat ValueFromText
        {
            get { return this.ParseText(this.txt.Text); }
        }

        public NumericalTextBox(TextBox txt, AnimationDesignForm mainForm, int presentDecimalPlaces)
        {
            this.txt = txt;
            this.presentDecimalPlaces = presentDecimalPlaces;

            // A box made without a form (TxtCtrlPair passes none) does not follow the unit setting.
            if (mainForm != null)
            {
                mainForm.onUnitSettingChanged += new OnUnitSettingChanged(OnUnitSettingChanged);
            }

            this.txt.KeyPress += new KeyPressEventHandler(txt_KeyPress);
            this.txt.GotFocus += new EventHandler(txt_GotFocus);
            this.txt.LostFocus += new EventHandler(txt_LostFocus);
            this.txt.KeyDown += new KeyEventHandler(txt_KeyDown);

            // Goes through SetValue so the box shows a zero in whatever mode the flags give at
            // construction.
            this.Value = 0;

            NumericalTextBoxCotrols.Add(this);
        }

        public NumericalTextBox(TextBox txt, AnimationDesignForm mainForm)
            : this(txt, mainForm, -1)
        {
        }

        /// <summary>
        /// Return takes the typed value at once, End is swallowed.
        /// </summary>
        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Reuses the focus-loss path to take the value while focus stays. strPrev is then
                // reset to the text as shown, so a later real focus loss sees no change, even when
                // a rejected entry was replaced by the old value.
                this.txt_LostFocus(sender, EventArgs.Empty);
                this.strPrev = this.txt.Text;
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.End)
            {
                // Suppressing End keeps the TextBox from moving the caret to the end of the text.
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        public void SetPresentDecimalPlaces(int val)
        {
            this.presentDecimalPlaces = val;
            this.RefreshDisplay();
        }

        public void RefreshDisplay()
        {
            this.SetValue(this.valInternal);
        }

        public void OnUnitSettingChanged()
        {
            if (this.clearContentsAfterUsed == false)
            {
                // Re-renders the stored float instead of re-parsing the text, so the same length
                // is redrawn in the new unit without its value changing.
                this.UpdateValuePresentation(this.valInternal);
            }
        }

        public void SetValue(float val)
        {
            this.valInternal = val;
            this.UpdateValuePresentation(val);
        }

        /// <summary>
        /// Zeroes the value without rendering it, so the box is left empty instead of showing 0.
        /// </summary>
        public void ClearText()
        {
            this.valInternal = 0;
            this.txt.Text = string.Empty;
        }

        private void UpdateValuePresentation(float val)
        {
            if (this.digiNumOnly)
            {
                // For example, 2 with presentDecimalPlaces 3 shows "2.000", and with -1 the places
                // clamp to 0 and it shows "2".
                this.txt.Text = val.ToString("f" + Math.Max(0, this.presentDecimalPlaces));
            }
            else if (this.pureNumericalOnly)
            {
                this.txt.Text = val.ToString(this.presentDecimalPlaces >= 0 ? "f" + this.presentDecimalPlaces : "f4");
            }
            else
            {
                this.txt.Text = My3DUtil.ConvertFloatValueToUnitString(val, this.presentDecimalPlaces);
            }
        }

        /// <summary>
        /// Parses text by the same unit flag order as NumericalComboBox: inch, meter, centimeter,
        /// millimeter, else generic. Negative entries become positive when negatives are not allowed.
        /// </summary>
        private ReferenceFloat ParseText(string text)
        {
            float fVal = 0;
            bool ok = false;
            try
            {
                // The plain modes are checked first, so they ignore the unit setting; otherwise
                // the first set unit flag wins, in the same order txt_KeyPress uses to filter
                // keys.
                if (this.pureNumericalOnly || this.digiNumOnly)
                    ok = My3DUtil.ConvertGenericStringToValue(text, out fVal);
                else if (AbstractGraphicWindow.useInchUnit == true)
                    ok = My3DUtil.ConvertImperialStringToValue(text, AbstractGraphicWindow.inchUnitScale, out fVal);
                else if (AbstractGraphicWindow.useMeterUnit == true)
                    ok = My3DUtil.ConvertMetricStringToValue(text, AbstractGraphicWindow.meterUnitScale, out fVal);
                else if (AbstractGraphicWindow.useCentimeterUnit == true)
                    ok = My3DUtil.ConvertCentimeterStringToValue(text, AbstractGraphicWindow.centimeterUnitScale, out fVal);
                else if (AbstractGraphicWindow.useMillimeterUnit == true)
                    ok = My3DUtil.ConvertMillimeterStringToValue(text, AbstractGraphicWindow.millimeterUnitScale, out fVal);
                else
                    ok = My3DUtil.ConvertGenericStringToValue(text, out fVal);
            }
            catch (Exception ex)
            {
                // A parser exception is treated as unparseable text; the message box appears only
                // in debug mode.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
                ok = false;
            }
            if (!ok)
            {
                return null;
            }
            // With allowNegative off, a typed -3 becomes 3 instead of being rejected.
            if (fVal < 0 && this.allowNegative == false)
            {
                fVal = -fVal;
            }
            return new ReferenceFloat(fVal);
        }

        /// <summary>
        /// Parses the text into valInternal without raising any callback.
        /// </summary>
        public void UpdateInternalValueFromText()
        {
            ReferenceFloat val = this.ParseText(this.txt.Text);
            if (val != null)
            {
                // A value under refMinValue leaves valInternal unchanged and puts the stored value
                // back into the text.
                if (this.refMinValue != null && val.f < this.refMinValue.f)
                {
                    this.RefreshDisplay();
                    return;
                }
                this.valInternal = val.f;
            }
        }

        private void txt_GotFocus(object sender, EventArgs e)
        {
            valueInputMade = false;
            strPrev = this.txt.Text;
        }

        private void txt_LostFocus(object sender, EventArgs e)
        {
            // Nothing happens unless a key was let through or the text differs from what it was
            // when focus arrived or Return last took it.
            if (this.valueInputMade == true || this.strPrev != this.txt.Text)
            {
                this.valueInputMade = false;

                // valPrev holds the stored value, not the parsed old text, and is null only when
                // the old text failed to parse.
                ReferenceFloat valPrev = this.ParseText(this.strPrev) != null ? new ReferenceFloat(this.valInternal) : null;
                // strPrev takes the typed text now; the accepted branch later replaces it with the
                // text as rendered.
                this.strPrev = this.txt.Text;
                ReferenceFloat val = this.ParseText(this.txt.Text);

                if (val != null)
                {
                    if (this.refMinValue != null && val.f < this.refMinValue.f)
                    {
                        this.RefreshDisplay();
                    }
                    else
                    {
                        if (this.beforeValueChanged != null)
                        {
                            this.beforeValueChanged(this, val.f, valPrev);
                        }
                        this.SetValue(val.f);
                        if (this.onExitWithValueChanged != null)
                        {
                            this.onExitWithValueChanged(this, val.f);
                        }
                        if (this.onExitWithValueChanged1 != null)
                        {
                            this.onExitWithValueChanged1(this);
                        }
                        if (this.onExitWithValueChanged2 != null)
                        {
                            this.onExitWithValueChanged2(this, val.f, false, valPrev);
                        }
                        // the value as now shown ("2" reads "2.0000") is the one taken: Return, whose
                        // focus move already took it, finds nothing new
                        this.strPrev = this.txt.Text;
                    }
                }
                else if (this.clearContentsAfterUsed == false)
                {
                    // Unparseable text is replaced by the stored value in the current format,
                    // keeping the box and valInternal in step.
                    this.UpdateValuePresentation(this.valInternal);
                }
            }

            // Runs on every focus loss, whether or not anything changed, and also after Return,
            // which then leaves the box empty.
            if (this.clearContentsAfterUsed)
            {
                this.txt.Text = string.Empty;
            }
        }

        private void txt_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (this.digiNumOnly)
            {
                // The digit filter gets the integer and decimal limits and the sign rule; the
                // other filters get only the text box.
                My3DUtil.HandleKeyInputForSingledotDigitTextBox(this.txt, e, this.integerPlaces > 0 ? this.integerPlaces : 8, Math.Max(0, this.presentDecimalPlaces), this.allowNegative);
            }
            else if (this.pureNumericalOnly)
            {
                My3DUtil.HandleGenericUnitKeyInputForTextBox(this.txt, e);
            }
            else if (AbstractGraphicWindow.useInchUnit == true)
            {
                My3DUtil.HandleImperialKeyInputForTextBox(this.txt, e);
            }
            else if (AbstractGraphicWindow.useMeterUnit == true)
            {
                My3DUtil.HandleMetricKeyInputForTextBox(this.txt, e);
            }
            else if (AbstractGraphicWindow.useCentimeterUnit == true)
            {
                My3DUtil.HandleCentimeterKeyInputForTextBox(this.txt, e);
            }
            else if (AbstractGraphicWindow.useMillimeterUnit == true)
            {
                My3DUtil.HandleMillimeterKeyInputForTextBox(this.txt, e);
            }
            else
            {
                My3DUtil.HandleGenericUnitKeyInputForTextBox(this.txt, e);
            }

            // Only keys the active filter leaves unhandled mark the box as edited.
            if (e.Handled == false)
            {
                this.valueInputMade = true;
            }
        }
    }
}
