/*
 * Turns a ComboBox into a unit-aware numeric field whose number lives in valInternal, separate
 * from the displayed text. SetValue stores a number and shows it either as fixed "f4" or through
 * My3DUtil's unit formatting. Key presses are filtered by the handler for the active unit flag on
 * AbstractGraphicWindow. On focus loss after an edit, the text is parsed in that unit and
 * negatives are flipped when not allowed. A value below refMinValue is refused by redisplaying the
 * held one, and an accepted value is stored and then announced through all three exit callbacks.
 * Each instance joins the static NumericalComboBoxCotrols list and follows the form's unit-change
 * event.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public class NumericalComboBox
     {
        /// <summary>
        /// The three exit callbacks fire in this order, after the new value has been stored, so
        /// Value already reads the new number inside them.
        /// </summary>
        public delegate void OnExitWithValueChanged (NumericalComboBox ntxt, float val);
        public OnExitWithValueChanged onExitWithValueChanged;
        public delegate void OnExitWithValueChanged1(NumericalComboBox ntxt);
        public OnExitWithValueChanged1 onExitWithValueChanged1;
        public delegate void OnExitWithValueChanged2(NumericalComboBox ntxt, float val, bool valIsNull, ReferenceFloat valPrev);
        public OnExitWithValueChanged2 onExitWithValueChanged2;
        /// <summary>
        /// Every constructed instance is appended here and stays reachable through this static
        /// list.
        /// </summary>
        public static ArrayList NumericalComboBoxCotrols = new ArrayList();
        public ComboBox txt;
        public int presentDecimalPlaces;
        public int integerPlaces = 8;
        public int decimalPlaces = 8;
        /// <summary>
        /// When true, the text is blanked on every focus loss, and unit changes leave the box empty
        /// instead of reformatting it.
        /// </summary>
        public bool clearContentsAfterUsed = false;
        /// <summary>
        /// When true, text is read and written as a plain number in every path, and the unit flags
        /// are not consulted.
        /// </summary>
        public bool pureNumericalOnly = false;
        /// <summary>
        /// When false, a parsed negative becomes its absolute value before the minimum check. With
        /// a minimum of 1, "-3" is accepted as 3.
        /// </summary>
        public bool allowNegative = true;
        /// <summary>
        /// Set when the key filter accepted at least one key since focus was gained. Typing a digit
        /// and deleting it still counts as an edit.
        /// </summary>
        private bool valueInputMade = false;
        /// <summary>
        /// Null means no lower bound. A parsed value below it is rejected and the held value is
        /// redisplayed.
        /// </summary>
        public ReferenceFloat refMinValue = null;
        /// <summary>
        /// The authoritative number. The text is only its presentation and may lag behind until
        /// focus leaves.
        /// </summary>
        private float valInternal;
        public bool Enabled
        {
            set
            {
                this.txt.Enabled = value;
            }
        }
        public float Value
        {
            get
            {
                return this.valInternal;
            }
            set
            {
                this.SetValue(value);
            }
        }
        /// <summary>
        /// Text captured on focus entry. Focus loss compares against it to decide whether to
        /// re-parse.
        /// </summary>
        string strPrev = string.Empty;
        public NumericalComboBox(ComboBox txt, AnimationDesignForm mainForm, int presentDecimalPlaces)
            : base()
        {
            this.txt = txt;

            this.presentDecimalPlaces = presentDecimalPlaces;

            mainForm.onUnitSettingChanged += new OnUnitSettingChanged(OnUnitSettingChanged);

            this.txt.KeyPress += new KeyPressEventHandler(txt_KeyPress);
            this.txt.GotFocus += new EventHandler(txt_GotFocus);
            this.txt.LostFocus += new EventHandler(txt_LostFocus);
            this.txt.KeyDown +=new KeyEventHandler(txt_KeyDown);

            // Goes through SetValue, so the box starts showing 0 formatted for the current unit.
            this.Value = 0;

            NumericalComboBoxCotrols.Add(this);
        }
        private void txt_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Swallows End and Return so neither key reaches the combo box.
            if (e.KeyCode == Keys.End ||
                    e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Passes -1 as presentDecimalPlaces, a value handed on unchanged to the unit formatter.
        /// </summary>
        public NumericalComboBox(ComboBox txt, AnimationDesignForm mainForm)
            : this(txt, mainForm, -1)
        {
        }

        /// <summary>
        /// Redraws the held value in the current format without parsing the text. Rejected input is
        /// undone this way.
        /// </summary>
        public void RefreshDisplay()
        {
            this.SetValue(this.valInternal);
        }

        /// <summary>
        /// Re-formats the held number for the new unit. The number itself is not converted.
        /// </summary>
        public void OnUnitSettingChanged()
        {
            if (this.clearContentsAfterUsed == false)
            {
                this.UpdateValuePresentation(this.valInternal);
            }
        }

        public void SetValue(float val)
        {
            this.valInternal = val;
            this.UpdateValuePresentation(val);
        }

        /// <summary>
        /// Leaves the box blank rather than showing a formatted 0, though Value reads 0 afterwards.
        /// </summary>
        public void ClearText()
        {
            this.valInternal = 0;
            this.txt.Text = string.Empty;
        }

        /// <summary>
        /// Only the displayed text changes here. valInternal is untouched.
        /// </summary>
        private void UpdateValuePresentation(float val)
        {
            if (this.pureNumericalOnly)
            {
                this.txt.Text = val.ToString("f4");
            }
            else
            {
                this.txt.Text = My3DUtil.ConvertFloatValueToUnitString(val, this.presentDecimalPlaces);
            }
        }

        /// <summary>
        /// Parses the current text into valInternal without firing any callback. Text that fails to
        /// parse leaves valInternal as it was. A value below refMinValue redisplays the held value
        /// and returns.
        /// </summary>
        public void UpdateInternalValueFromText()
        {
            ReferenceFloat val = null;

            // The first matching branch wins: pureNumericalOnly, then inch, meter, centimeter,
            // millimeter, then the generic parser when no unit flag is set.
            if (this.pureNumericalOnly)
            {
                try
                {
                    float fval;
                    if (My3DUtil.ConvertGenericStringToValue(this.txt.Text, out fval))
                    {
                        val = new ReferenceFloat(fval);
                    }
                }
                catch (Exception ex)
                {
                    // Parse exceptions are swallowed. They surface only as a message box when
                    // debugging is switched on.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }

            }
            else if (AbstractGraphicWindow.useInchUnit == true)
            {
                try
                {
                    float fVal;
                    if (My3DUtil.ConvertImperialStringToValue(this.txt.Text, AbstractGraphicWindow.inchUnitScale, out fVal))
                    {
                        val = new ReferenceFloat(fVal);
                    }
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }
            }
            else if (AbstractGraphicWindow.useMeterUnit == true)
            {
                try
                {
                    float fVal;
                    if (My3DUtil.ConvertMetricStringToValue(this.txt.Text, AbstractGraphicWindow.meterUnitScale, out fVal))
                    {
                        val = new ReferenceFloat(fVal);
                    }
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }
            }
            else if (AbstractGraphicWindow.useCentimeterUnit == true)
            {
                try
                {
                    float fVal;
                    if (My3DUtil.ConvertCentimeterStringToValue(this.txt.Text, AbstractGraphicWindow.centimeterUnitScale, out fVal))
                    {
                        val = new ReferenceFloat(fVal);
                    }
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }
            }
            else if (AbstractGraphicWindow.useMillimeterUnit == true)
            {
                try
                {
                    float fVal;
                    if (My3DUtil.ConvertMillimeterStringToValue(this.txt.Text, AbstractGraphicWindow.millimeterUnitScale, out fVal))
                    {
                        val = new ReferenceFloat(fVal);
                    }
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }
            }
            else
            {
                try
                {
                    float fval;
                    if (My3DUtil.ConvertGenericStringToValue(this.txt.Text, out fval))
                    {
                        val = new ReferenceFloat(fval);
                    }
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }

            }

            // Example: with allowNegative false, "-2.5" becomes 2.5 here before the minimum test.
            if (val != null)
            {
                if (val.f < 0 && this.allowNegative == false)
                {
                    val.f = -val.f;
                }
            }

            if (val != null)
            {
                if (this.refMinValue != null)
                {
                    if (val.f < this.refMinValue.f)
                    {
                        this.RefreshDisplay();
                        return;
                    }
                }
                this.valInternal = val.f;
            }
        }

        /// <summary>
        /// Starts a new edit session: clears the key flag and records the text to compare on exit.
        /// </summary>
        private void txt_GotFocus(object sender, EventArgs e)
        {
            valueInputMade = false;

            strPrev = this.txt.Text;
        }

        private void txt_LostFocus(object sender, EventArgs e)
        {
            // Runs when a key was accepted or the text differs from the entry snapshot. A focus
            // loss with no edits skips parsing and callbacks.
            if (this.valueInputMade == true ||
                 this.strPrev != this.txt.Text)
            {
                this.valueInputMade = false;

                // Updated at once, so a second focus loss with no new edits finds nothing to do.
                this.strPrev = this.txt.Text;

                ReferenceFloat val = null;
                ReferenceFloat valPrev = null;

                // Same unit selection order as UpdateInternalValueFromText, applied to both the
                // current text and strPrev.
                if (this.pureNumericalOnly)
                {
                    try
                    {
                        float fval;
                        if (My3DUtil.ConvertGenericStringToValue(this.txt.Text, out fval))
                        {
                            val = new ReferenceFloat(fval);
                        }

                        if (My3DUtil.ConvertGenericStringToValue(strPrev, out fval))
                        {
                            valPrev = new ReferenceFloat(fval);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                    }

                }
                else if (AbstractGraphicWindow.useInchUnit == true)
                {
                    try
                    {
                        float fVal;
                        if (My3DUtil.ConvertImperialStringToValue(this.txt.Text, AbstractGraphicWindow.inchUnitScale, out fVal))
                        {
                            val = new ReferenceFloat(fVal);
                        }

                        if (My3DUtil.ConvertImperialStringToValue(strPrev, AbstractGraphicWindow.inchUnitScale, out fVal))
                        {
                            valPrev = new ReferenceFloat(fVal);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                    }
                }
                else if (AbstractGraphicWindow.useMeterUnit == true)
                {
                    try
                    {
                        float fVal;
                        if (My3DUtil.ConvertMetricStringToValue(this.txt.Text, AbstractGraphicWindow.meterUnitScale, out fVal))
                        {
                            val = new ReferenceFloat(fVal);
                        }

                        if (My3DUtil.ConvertMetricStringToValue(strPrev, AbstractGraphicWindow.meterUnitScale, out fVal))
                        {
                            valPrev = new ReferenceFloat(fVal);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                    }
                }
                else if (AbstractGraphicWindow.useCentimeterUnit == true)
                {
                    try
                    {
                        float fVal;
                        if (My3DUtil.ConvertCentimeterStringToValue(this.txt.Text, AbstractGraphicWindow.centimeterUnitScale, out fVal))
                        {
                            val = new ReferenceFloat(fVal);
                        }

                        if (My3DUtil.ConvertCentimeterStringToValue(strPrev, AbstractGraphicWindow.centimeterUnitScale, out fVal))
                        {
                            valPrev = new ReferenceFloat(fVal);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                    }
                }
                else if (AbstractGraphicWindow.useMillimeterUnit == true)
                {
                    try
                    {
                        float fVal;
                        if (My3DUtil.ConvertMillimeterStringToValue(this.txt.Text, AbstractGraphicWindow.millimeterUnitScale, out fVal))
                        {
                            val = new ReferenceFloat(fVal);
                        }

                        if (My3DUtil.ConvertMillimeterStringToValue(strPrev, AbstractGraphicWindow.millimeterUnitScale, out fVal))
                        {
                            valPrev = new ReferenceFloat(fVal);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                    }
                }
                else
                {
                    try
                    {
                        float fval;
                        if (My3DUtil.ConvertGenericStringToValue(this.txt.Text, out fval))
                        {
                            val = new ReferenceFloat(fval);
                        }

                        if (My3DUtil.ConvertGenericStringToValue(strPrev, out fval))
                        {
                            valPrev = new ReferenceFloat(fval);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                    }

                }

                // When the parse succeeded, valPrev becomes valInternal, which still holds the
                // pre-commit value because SetValue has not run yet.
                if (valPrev != null)
                {
                    valPrev = new ReferenceFloat(this.valInternal);
                }

                if (valPrev != null)
                {
                    if (valPrev.f < 0 && this.allowNegative == false)
                    {
                        valPrev.f = -valPrev.f;
                    }
                }

                if (val != null)
                {
                    if (val.f < 0 && this.allowNegative == false)
                    {
                        val.f = -val.f;
                    }
                }

                bool valInitNull = val == null;

                // A parsed value below refMinValue is refused: the display reverts to the held
                // value and no callback fires.
                if (val != null)
                {
                    if (this.refMinValue != null && val.f < this.refMinValue.f)
                    {
                        this.RefreshDisplay();
                    }
                    else
                    {
                        // The value is stored and redisplayed before the callbacks, so they see
                        // the new Value and normalized text.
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
                            this.onExitWithValueChanged2(this, val.f, valInitNull, valPrev);
                        }
                    }
                }
                else
                {
                    // Unparsable text is overwritten with the held value, unless the box is meant
                    // to be cleared, which the final step handles.
                    if (this.clearContentsAfterUsed == false)
                    {
                        this.UpdateValuePresentation(this.valInternal);
                    }
                }
            }

            // Runs on every focus loss, whether or not anything changed, blanking the text while
            // valInternal keeps its number.
            if (this.clearContentsAfterUsed)
            {
                this.txt.Text = string.Empty;
            }
        }

        private void txt_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The unit chosen here matches the parser chosen on focus loss, so only keys valid for
            // that unit's format are let through.
            if (this.pureNumericalOnly)
            {
                My3DUtil.HandleGenericUnitKeyInputForTextBox(this.txt, e);
            }
            else
            {
                if (AbstractGraphicWindow.useInchUnit == true)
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
            }

            // Any key the filter left unhandled counts as an edit, which forces a re-parse on
            // focus loss even if the final text is unchanged.
            if (e.Handled == false)
            {
                this.valueInputMade = true;
            }
        }
    }
}
