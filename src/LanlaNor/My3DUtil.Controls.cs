using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor
{
    /// <summary>
    /// Control, text-input, unit-text and interaction-stepping helpers.
    /// </summary>
    public static partial class My3DUtil
    {
        #region numeric controls

        /// <summary>Sets the value of an up-down, clamped to its range.</summary>
        public static void SetNudControlValue(decimal value, NumericUpDown nud)
        {
            if (nud == null)
                return;
            nud.Value = Math.Max(nud.Minimum, Math.Min(nud.Maximum, value));
        }

        public static void SetNudControlValue(float value, NumericUpDown nud)
        {
            if (float.IsNaN(value) || float.IsInfinity(value))
                return;
            SetNudControlValue(value >= (float)decimal.MaxValue ? decimal.MaxValue : value <= (float)decimal.MinValue ? decimal.MinValue : (decimal)value, nud);
        }

        public static void SetNudControlValue(double value, NumericUpDown nud)
        {
            SetNudControlValue((float)value, nud);
        }

        public static void SetNudControlValue(int value, NumericUpDown nud)
        {
            SetNudControlValue((decimal)value, nud);
        }

        /// <summary>The value of an up-down rounded to the nearest integer.</summary>
        public static int GetIntegerValueFromNudControl(NumericUpDown nud)
        {
            return (int)Math.Round(nud.Value, MidpointRounding.AwayFromZero);
        }

        /// <summary>Sets the value of a track bar, clamped to its range.</summary>
        public static void SetTrackBarValue(int value, TrackBar trackBar)
        {
            if (trackBar == null)
                return;
            trackBar.Value = Math.Max(trackBar.Minimum, Math.Min(trackBar.Maximum, value));
        }

        /// <summary>Copies every column value of source into the same-named column of target.</summary>
        public static void CopyDataRowContents(DataRow target, DataRow source)
        {
            foreach (DataColumn column in source.Table.Columns)
            {
                DataColumn targetColumn = target.Table.Columns[column.ColumnName];
                if (targetColumn != null && !targetColumn.ReadOnly)
                    target[targetColumn] = source[column];
            }
        }

        #endregion numeric controls

        #region key input filters

        private static void GetTextAndSelection(Control ctrl, out string text, out int start, out int length)
        {
            text = ctrl.Text ?? string.Empty;
            start = text.Length;
            length = 0;
            TextBoxBase tb = ctrl as TextBoxBase;
            ComboBox cb = ctrl as ComboBox;
            if (tb != null)
            {
                start = tb.SelectionStart;
                length = tb.SelectionLength;
            }
            else if (cb != null)
            {
                start = cb.SelectionStart;
                length = cb.SelectionLength;
            }
            start = Math.Max(0, Math.Min(start, text.Length));
            length = Math.Max(0, Math.Min(length, text.Length - start));
        }

        /// <summary>The text the control would show once the typed character replaces the selection.</summary>
        private static string TextAfterKey(Control ctrl, char c, out int caret)
        {
            string text;
            int start, length;
            GetTextAndSelection(ctrl, out text, out start, out length);
            caret = start;
            return text.Substring(0, start) + c + text.Substring(start + length);
        }

        /// <summary>
        /// Lets through control keys, digits, one decimal dot and (when allowed) a leading minus,
        /// with at most maxIntDigits digits before and maxDecimalDigits after the dot.
        /// </summary>
        private static void FilterDecimalKey(Control ctrl, KeyPressEventArgs e, int maxIntDigits, int maxDecimalDigits, bool allowNegative)
        {
            char c = e.KeyChar;
            if (char.IsControl(c))
                return;
            if (!char.IsDigit(c) && c != '.' && c != '-')
            {
                e.Handled = true;
                return;
            }
            int caret;
            string result = TextAfterKey(ctrl, c, out caret);
            e.Handled = !IsDecimalText(result, maxIntDigits, maxDecimalDigits, allowNegative);
        }

        private static bool IsDecimalText(string s, int maxIntDigits, int maxDecimalDigits, bool allowNegative)
        {
            int i = 0;
            if (s.Length > 0 && s[0] == '-')
            {
                if (!allowNegative)
                    return false;
                i = 1;
            }
            int intDigits = 0, decDigits = 0;
            bool dot = false;
            for (; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '.')
                {
                    if (dot || maxDecimalDigits <= 0)
                        return false;
                    dot = true;
                }
                else if (char.IsDigit(c))
                {
                    if (dot)
                        decDigits++;
                    else
                        intDigits++;
                }
                else
                {
                    return false;
                }
            }
            return intDigits <= maxIntDigits && decDigits <= maxDecimalDigits;
        }

        public static void HandleKeyInputForSingledotDigitTextBox(Control textBox, KeyPressEventArgs e, int maxIntDigits, int maxDecimalDigits, bool allowNegative)
        {
            FilterDecimalKey(textBox, e, maxIntDigits, maxDecimalDigits, allowNegative);
        }

        public static void HandleKeyInputForSingledotDigitComboBox(ComboBox comboBox, KeyPressEventArgs e, int maxIntDigits, int maxDecimalDigits, bool allowNegative)
        {
            FilterDecimalKey(comboBox, e, maxIntDigits, maxDecimalDigits, allowNegative);
        }

        public static void HandleKeyInputIntegerDigitTextBox(Control textBox, KeyPressEventArgs e, int maxDigits, bool allowNegative)
        {
            FilterDecimalKey(textBox, e, maxDigits, 0, allowNegative);
        }

        public static void HandleKeyInputIntegerDigitComboBox(ComboBox comboBox, KeyPressEventArgs e, int maxDigits, bool allowNegative)
        {
            FilterDecimalKey(comboBox, e, maxDigits, 0, allowNegative);
        }

        /// <summary>Plain numbers: digits, dot and minus (and control keys).</summary>
        public static void HandleGenericUnitKeyInputForTextBox(Control textBox, KeyPressEventArgs e)
        {
            FilterUnitKey(e, "");
        }

        /// <summary>Feet and inches: numbers, spaces, fractions, ' and ".</summary>
        public static void HandleImperialKeyInputForTextBox(Control textBox, KeyPressEventArgs e)
        {
            FilterUnitKey(e, " /'\"");
        }

        /// <summary>Metric lengths: numbers and the unit letters of m, cm and mm.</summary>
        public static void HandleMetricKeyInputForTextBox(Control textBox, KeyPressEventArgs e)
        {
            FilterUnitKey(e, " mcMC");
        }

        public static void HandleCentimeterKeyInputForTextBox(Control textBox, KeyPressEventArgs e)
        {
            FilterUnitKey(e, " mcMC");
        }

        public static void HandleMillimeterKeyInputForTextBox(Control textBox, KeyPressEventArgs e)
        {
            FilterUnitKey(e, " mcMC");
        }

        private static void FilterUnitKey(KeyPressEventArgs e, string extraChars)
        {
            char c = e.KeyChar;
            if (char.IsControl(c) || char.IsDigit(c) || c == '.' || c == '-' || c == '+' || extraChars.IndexOf(c) >= 0)
                return;
            e.Handled = true;
        }

        /// <summary>
        /// Feeds a key typed over the viewport into the shared value input box. Returns true when
        /// the key was taken as part of a number (digit, dot, minus, backspace).
        /// </summary>
        public static bool HandleTransformValueInput(Keys key, int maxIntDigits, int maxDecimalDigits, bool allowNegative)
        {
            ComboBox box = AbstractGraphicWindow.txtDigitInputBox;
            if (box == null)
                return false;
            string text = box.Text ?? string.Empty;
            char c;
            if (key >= Keys.D0 && key <= Keys.D9)
                c = (char)('0' + (key - Keys.D0));
            else if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
                c = (char)('0' + (key - Keys.NumPad0));
            else if (key == Keys.OemPeriod || key == Keys.Decimal)
                c = '.';
            else if (key == Keys.OemMinus || key == Keys.Subtract)
                c = '-';
            else if (key == Keys.Back)
            {
                if (text.Length == 0)
                    return false;
                box.Text = text.Substring(0, text.Length - 1);
                return true;
            }
            else
                return false;

            string result = text + c;
            if (!IsDecimalText(result, maxIntDigits, maxDecimalDigits, allowNegative))
                return true;
            box.Text = result;
            return true;
        }

        /// <summary>True when the focused control inside the given one is editing text.</summary>
        public static bool IsAnyControlInTextEditingState(Control root)
        {
            Control focused = root;
            while (focused != null)
            {
                ContainerControl container = focused as ContainerControl;
                if (container == null || container.ActiveControl == null || container.ActiveControl == focused)
                    break;
                focused = container.ActiveControl;
            }
            if (focused == null || !focused.Focused && !focused.ContainsFocus)
                return false;
            TextBoxBase tb = focused as TextBoxBase;
            if (tb != null)
                return !tb.ReadOnly && tb.Enabled;
            ComboBox cb = focused as ComboBox;
            if (cb != null)
                return cb.DropDownStyle != ComboBoxStyle.DropDownList && cb.Enabled;
            return focused is UpDownBase;
        }

        #endregion key input filters

        #region unit text

        /// <summary>Number text with the default decimal places and no trailing zeros.</summary>
        public static string GetFloatString(float value)
        {
            return FormatNumber(value, DefaultPresentDecimalPlaces);
        }

        /// <summary>Number text with up to 6 decimal places and no trailing zeros.</summary>
        public static string GetFloatString2(float value)
        {
            return FormatNumber(value, 6);
        }

        private static string FormatNumber(float value, int decimals)
        {
            decimals = Math.Max(0, Math.Min(12, decimals));
            double rounded = Math.Round((double)value, decimals);
            if (rounded == 0)
                rounded = 0;
            return rounded.ToString("0." + new string('#', Math.Max(1, decimals)), CultureInfo.InvariantCulture);
        }

        /// <summary>The display scale and suffix of the unit chosen in the preferences.</summary>
        private static float GetUnitScale(out string suffix)
        {
            suffix = string.Empty;
            if (AbstractGraphicWindow.useGenericUnit)
                return 1f;
            if (AbstractGraphicWindow.useInchUnit)
            {
                suffix = "\"";
                return AbstractGraphicWindow.inchUnitScale;
            }
            if (AbstractGraphicWindow.useMeterUnit)
            {
                suffix = "m";
                return AbstractGraphicWindow.meterUnitScale;
            }
            if (AbstractGraphicWindow.useCentimeterUnit)
            {
                suffix = "cm";
                return AbstractGraphicWindow.centimeterUnitScale;
            }
            if (AbstractGraphicWindow.useMillimeterUnit)
            {
                suffix = "mm";
                return AbstractGraphicWindow.millimeterUnitScale;
            }
            return 1f;
        }

        /// <summary>A length in the unit chosen in the preferences, with the default decimal places.</summary>
        public static string ConvertFloatValueToUnitString(float value)
        {
            return ConvertFloatValueToUnitString(value, DefaultPresentDecimalPlaces, true, true);
        }

        public static string ConvertFloatValueToUnitString(float value, int decimalPlaces)
        {
            return ConvertFloatValueToUnitString(value, decimalPlaces, true, true);
        }

        /// <summary>compact text (at most 2 decimals) fits values side by side in one row.</summary>
        public static string ConvertFloatValueToUnitString(float value, bool compact)
        {
            return ConvertFloatValueToUnitString(value, compact ? Math.Min(2, DefaultPresentDecimalPlaces) : DefaultPresentDecimalPlaces, true, true);
        }

        /// <summary>
        /// A length as text in the preferred unit: the value is divided by the unit's scale, rounded
        /// to decimalPlaces; showUnit appends the unit suffix, trimZeros drops trailing zeros.
        /// </summary>
        public static string ConvertFloatValueToUnitString(float value, int decimalPlaces, bool showUnit, bool trimZeros)
        {
            string suffix;
            float scale = GetUnitScale(out suffix);
            double v = scale == 0 ? value : (double)value / scale;
            decimalPlaces = Math.Max(0, Math.Min(12, decimalPlaces));
            v = Math.Round(v, decimalPlaces);
            if (v == 0)
                v = 0;
            string format = decimalPlaces == 0 ? "0" : "0." + new string(trimZeros ? '#' : '0', decimalPlaces);
            string s = v.ToString(format, CultureInfo.InvariantCulture);
            return showUnit && suffix.Length > 0 ? s + " " + suffix : s;
        }

        /// <summary>Replaces NaN, infinities and denormal noise from parsed files by 0.</summary>
        public static float CorrectFloatValue(float value)
        {
            if (float.IsNaN(value) || float.IsInfinity(value))
                return 0f;
            if (Math.Abs(value) < 1e-30f)
                return 0f;
            return value;
        }

        private static bool TryParseNumber(string s, out float value)
        {
            value = 0f;
            if (s == null)
                return false;
            s = s.Trim();
            if (s.Length == 0)
                return false;
            double d;
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) &&
                !double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out d))
                return false;
            if (double.IsNaN(d) || double.IsInfinity(d))
                return false;
            value = (float)d;
            return true;
        }

        /// <summary>Parses a plain number.</summary>
        public static bool ConvertGenericStringToValue(string text, out float value)
        {
            return TryParseNumber(text, out value);
        }

        /// <summary>
        /// Parses a metric length ("1.5", "1.5m", "20cm", "3 mm"); a number without unit is in
        /// the unit whose scale is given. The result is in generic units (meters).
        /// </summary>
        private static bool ConvertMetricCore(string text, float defaultScale, out float value)
        {
            value = 0f;
            if (text == null)
                return false;
            string s = text.Trim().ToLowerInvariant();
            float scale = defaultScale;
            if (s.EndsWith("mm"))
            {
                scale = AbstractGraphicWindow.millimeterUnitScale;
                s = s.Substring(0, s.Length - 2);
            }
            else if (s.EndsWith("cm"))
            {
                scale = AbstractGraphicWindow.centimeterUnitScale;
                s = s.Substring(0, s.Length - 2);
            }
            else if (s.EndsWith("m"))
            {
                scale = AbstractGraphicWindow.meterUnitScale;
                s = s.Substring(0, s.Length - 1);
            }
            float number;
            if (!TryParseNumber(s, out number))
                return false;
            value = number * scale;
            return true;
        }

        public static bool ConvertMetricStringToValue(string text, float unitScale, out float value)
        {
            return ConvertMetricCore(text, unitScale, out value);
        }

        public static bool ConvertCentimeterStringToValue(string text, float unitScale, out float value)
        {
            return ConvertMetricCore(text, unitScale, out value);
        }

        public static bool ConvertMillimeterStringToValue(string text, float unitScale, out float value)
        {
            return ConvertMetricCore(text, unitScale, out value);
        }

        /// <summary>
        /// Parses feet and inches ("5' 3 1/2\"", "12\"", "2'", "7.5"); a plain number is inches.
        /// The result is inches times the inch scale (generic units).
        /// </summary>
        public static bool ConvertImperialStringToValue(string text, float inchScale, out float value)
        {
            value = 0f;
            if (text == null)
                return false;
            string s = text.Trim();
            if (s.Length == 0)
                return false;
            bool negative = s.StartsWith("-");
            if (negative)
                s = s.Substring(1).Trim();
            double inches = 0;
            int feetMark = s.IndexOf('\'');
            if (feetMark >= 0)
            {
                float feet;
                if (!TryParseNumber(s.Substring(0, feetMark), out feet))
                    return false;
                inches += feet * 12.0;
                s = s.Substring(feetMark + 1).Trim();
            }
            s = s.Replace("\"", string.Empty).Trim();
            if (s.Length > 0)
            {
                double part = 0;
                foreach (string token in s.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int slash = token.IndexOf('/');
                    if (slash > 0)
                    {
                        float num, den;
                        if (!TryParseNumber(token.Substring(0, slash), out num) || !TryParseNumber(token.Substring(slash + 1), out den) || den == 0)
                            return false;
                        part += num / den;
                    }
                    else
                    {
                        float f;
                        if (!TryParseNumber(token, out f))
                            return false;
                        part += f;
                    }
                }
                inches += part;
            }
            value = (float)((negative ? -inches : inches) * inchScale);
            return true;
        }

        /// <summary>
        /// Parses text typed in the preferred unit into generic units, or returns null when it is
        /// not a number.
        /// </summary>
        public static ReferenceFloat ConvertToGenericValue(string text)
        {
            float value;
            bool ok;
            if (AbstractGraphicWindow.useGenericUnit)
                ok = ConvertGenericStringToValue(text, out value);
            else if (AbstractGraphicWindow.useInchUnit)
                ok = ConvertImperialStringToValue(text, AbstractGraphicWindow.inchUnitScale, out value);
            else if (AbstractGraphicWindow.useMeterUnit)
                ok = ConvertMetricStringToValue(text, AbstractGraphicWindow.meterUnitScale, out value);
            else if (AbstractGraphicWindow.useCentimeterUnit)
                ok = ConvertCentimeterStringToValue(text, AbstractGraphicWindow.centimeterUnitScale, out value);
            else if (AbstractGraphicWindow.useMillimeterUnit)
                ok = ConvertMillimeterStringToValue(text, AbstractGraphicWindow.millimeterUnitScale, out value);
            else
                ok = ConvertGenericStringToValue(text, out value);
            return ok ? new ReferenceFloat(value) : null;
        }

        /// <summary>A number given in the preferred unit, converted to generic units.</summary>
        public static float ConvertToGenericValue(float valueInUnit)
        {
            string suffix;
            return valueInUnit * GetUnitScale(out suffix);
        }

        /// <summary>Like ConvertToGenericValue, but a plain number is always taken as is.</summary>
        public static ReferenceFloat ConvertToGenericValue2(string text)
        {
            float value;
            if (ConvertGenericStringToValue(text, out value))
                return new ReferenceFloat(value);
            return ConvertToGenericValue(text);
        }

        #endregion unit text

        #region interaction stepping

        /// <summary>
        /// Turns a raw drag increase into the increase to apply. Without a step (stepValue 0)
        /// the raw value passes. With a step, the raw moves are accumulated and the result moves
        /// in whole steps: lastScaleReading holds the number of steps already applied.
        /// </summary>
        public static float ComputeIncreaseValue_Move(float increase, float stepValue, ref float accumulatedMove, ref float performedMove, ref int lastScaleReading)
        {
            accumulatedMove += increase;
            if (stepValue <= 0)
            {
                performedMove += increase;
                lastScaleReading = 0;
                return increase;
            }
            int reading = (int)Math.Round(accumulatedMove / stepValue, MidpointRounding.AwayFromZero);
            float target = reading * stepValue;
            float result = target - performedMove;
            performedMove = target;
            lastScaleReading = reading;
            return result;
        }

        public static float ComputeIncreaseValue_Move(float increase, bool steppingEnabled, float stepValue, ref float accumulatedMove, ref float performedMove, ref int lastScaleReading)
        {
            return ComputeIncreaseValue_Move(increase, steppingEnabled ? stepValue : 0f, ref accumulatedMove, ref performedMove, ref lastScaleReading);
        }

        /// <summary>The same stepping for angles: the result turns in whole multiples of angleSnapValue.</summary>
        public static float ComputeIncreaseValue_Rotate(float angle, float angleSnapValue, ref float rotatedAngle, ref float performedRotationAngle, ref int lastScaleReading)
        {
            return ComputeIncreaseValue_Move(angle, angleSnapValue, ref rotatedAngle, ref performedRotationAngle, ref lastScaleReading);
        }

        /// <summary>
        /// One stepped scale drag event. dot is the drag amount along the scale direction. In
        /// Maya style the step is additive (absolute mode: refAbsScale receives the absolute
        /// increase per axis); otherwise the step is a factor. sd receives the relative scale
        /// increase per axis (new scale = 1 + sd).
        /// </summary>
        public static void ComputeScaleValue(float dot, bool mayaStyleScaleStepping, bool mayaStyleScaleSteppingAbsolute,
            bool xAxis, bool yAxis, bool zAxis, bool steppingEnabled, float stepValue, ReferencePoint iniMousePt, float iniMoveEffect,
            ref bool freeScaled, ref float accumulatedPerformedScale, ref float accumulatedScale, ref int stepPos,
            ref bool freeScaledAbs, ref float accumulatedPerformedScaleAbs, ref float accumulatedScaleAbs,
            ref ReferenceVector3 refAbsScale, ref Vector3 sd)
        {
            const float sensitive = 0.15f;
            refAbsScale = null;
            sd = Vector3.Zero;
            float second = 0f;

            if (mayaStyleScaleStepping && mayaStyleScaleSteppingAbsolute)
            {
                float newScaleAbs;
                if (!steppingEnabled || stepValue <= 0)
                {
                    freeScaledAbs = true;
                    newScaleAbs = dot;
                }
                else if (freeScaledAbs)
                {
                    // Leaving free mode snaps the running sum onto the step grid in the drag direction.
                    freeScaledAbs = false;
                    float remainder = accumulatedPerformedScaleAbs % stepValue;
                    if (remainder < 0)
                        newScaleAbs = dot > 0 ? -remainder : -stepValue - remainder;
                    else
                        newScaleAbs = dot > 0 ? stepValue - remainder : -remainder;
                }
                else
                {
                    float grow = accumulatedScaleAbs + dot;
                    if (Math.Abs(grow) > sensitive)
                    {
                        newScaleAbs = (grow > 0 ? 1 : -1) * stepValue;
                        accumulatedScaleAbs = 0;
                    }
                    else
                    {
                        accumulatedScaleAbs = grow;
                        newScaleAbs = 0;
                    }
                }
                refAbsScale = new ReferenceVector3(new Vector3(xAxis ? newScaleAbs : 0f, yAxis ? newScaleAbs : 0f, zAxis ? newScaleAbs : 0f));
                accumulatedPerformedScaleAbs += newScaleAbs;
                return;
            }

            if (accumulatedPerformedScale <= 0)
                accumulatedPerformedScale = 1f;

            if (!steppingEnabled || (mayaStyleScaleStepping ? stepValue <= 0 : stepValue <= 0 || stepValue == 1f))
            {
                freeScaled = true;
                second = dot;
            }
            else if (mayaStyleScaleStepping)
            {
                // Additive steps: the target scale is 1 + stepPos * stepValue.
                if (freeScaled)
                {
                    freeScaled = false;
                    double position = (accumulatedPerformedScale - 1f) / stepValue;
                    stepPos = dot > 0 ? (int)Math.Floor(position + 1e-6) + 1 : (int)Math.Ceiling(position - 1e-6) - 1;
                }
                else
                {
                    float grow = accumulatedScale + dot;
                    if (Math.Abs(grow) > sensitive)
                    {
                        stepPos += grow > 0 ? 1 : -1;
                        accumulatedScale = 0;
                    }
                    else
                    {
                        accumulatedScale = grow;
                        return;
                    }
                }
                float rat = (1f + stepPos * stepValue) / accumulatedPerformedScale;
                if (rat > 0.000001f)
                {
                    second = rat - 1f;
                }
                else
                {
                    second = 0;
                    stepPos = 0;
                }
            }
            else
            {
                // Multiplicative steps: each step multiplies the scale by stepValue (or divides it).
                float factor = stepValue > 1f ? stepValue : 1f / stepValue;
                float grow = accumulatedScale + dot;
                freeScaled = false;
                if (Math.Abs(grow) > sensitive)
                {
                    second = (grow > 0 ? factor : 1f / factor) - 1f;
                    stepPos += grow > 0 ? 1 : -1;
                    accumulatedScale = 0;
                }
                else
                {
                    accumulatedScale = grow;
                    return;
                }
            }

            accumulatedPerformedScale *= 1f + second;
            sd = new Vector3(xAxis ? second : 0f, yAxis ? second : 0f, zAxis ? second : 0f);
        }

        /// <summary>
        /// Eased progress of a key step: t (0..1) mapped through a timing curve from (0,0) to
        /// (1,1). The start handle is (Tf, Tfm) when softing the start, a plain ease when only
        /// smoothing it; the finish handle is (1 - Tr, 1 - Trm) likewise.
        /// </summary>
        public static float GetSoftedElapseTime(float t, bool softingStart, bool softingFinish, bool smothStart, bool smothFinish,
            float Tf, float Tfm, float Tr, float Trm)
        {
            t = Math.Max(0f, Math.Min(1f, t));
            if (!smothStart && !smothFinish && !softingStart && !softingFinish)
                return t;
            float x1, y1, x2, y2;
            if (softingStart) { x1 = Tf; y1 = Tfm; }
            else if (smothStart) { x1 = 0.42f; y1 = 0f; }
            else { x1 = 1f / 3f; y1 = 1f / 3f; }
            if (softingFinish) { x2 = 1f - Tr; y2 = 1f - Trm; }
            else if (smothFinish) { x2 = 0.58f; y2 = 1f; }
            else { x2 = 2f / 3f; y2 = 2f / 3f; }
            x1 = Math.Max(0f, Math.Min(1f, x1));
            x2 = Math.Max(0f, Math.Min(1f, x2));

            // Solve x(s) = t by bisection (x(s) rises monotonically for handles inside 0..1).
            float lo = 0f, hi = 1f, s = t;
            for (int i = 0; i < 40; i++)
            {
                s = 0.5f * (lo + hi);
                float x = CubicBezier(s, x1, x2);
                if (x < t)
                    lo = s;
                else
                    hi = s;
            }
            return CubicBezier(s, y1, y2);
        }

        private static float CubicBezier(float s, float p1, float p2)
        {
            float u = 1f - s;
            return 3f * u * u * s * p1 + 3f * u * s * s * p2 + s * s * s;
        }

        /// <summary>Eased progress of a key step with the step's own easing settings.</summary>
        public static float GetSoftedElapseTime(float t, BaseStep step)
        {
            if (step == null)
                return t;
            return GetSoftedElapseTime(t, step.softingStart, step.softingFinish, step.smothStart, step.smothFinish,
                step.softTf, step.softTfm, step.softTr, step.softTrm);
        }

        /// <summary>Splits count items into numThreads contiguous ranges [starts[i], ends[i]).</summary>
        public static void GetMultiThreadDistribution(int count, int numThreads, out int[] starts, out int[] ends)
        {
            numThreads = Math.Max(1, numThreads);
            starts = new int[numThreads];
            ends = new int[numThreads];
            int start = 0;
            for (int i = 0; i < numThreads; i++)
            {
                int size = count / numThreads + (i < count % numThreads ? 1 : 0);
                starts[i] = start;
                ends[i] = start + size;
                start += size;
            }
        }

        /// <summary>The range of part index out of numParts for count items: its start and length.</summary>
        public static void GetArrayHashData(int count, int numParts, int index, ref int startIndex, ref int length)
        {
            int[] starts, ends;
            GetMultiThreadDistribution(count, numParts, out starts, out ends);
            if (index < 0 || index >= starts.Length)
            {
                startIndex = 0;
                length = 0;
                return;
            }
            startIndex = starts[index];
            length = ends[index] - starts[index];
        }

        #endregion interaction stepping
    }
}
