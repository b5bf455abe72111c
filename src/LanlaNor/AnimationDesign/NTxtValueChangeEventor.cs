/*
 * Watches a TextBox and calls onValueChanged when focus leaves it holding a different number from
 * the one it had on entry. Both values are read with float.Parse, and text that fails to parse
 * counts as 0. Entering with "1.5" and leaving with "abc" fires, because 0 differs from 1.5.
 * Leaving with "0" after entering with "abc" does not fire. End and Return keys are swallowed.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public class NTxtValueChangeEventor
    {
        public delegate void OnValueChanged();
        public OnValueChanged onValueChanged;

        private TextBox nTxt;
        private float nTxtValue;

        public NTxtValueChangeEventor(TextBox nTxt, OnValueChanged onValueChanged)
        {
            this.nTxt = nTxt;

            this.nTxt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

            this.onValueChanged = onValueChanged;

            this.nTxt.GotFocus += new System.EventHandler(nTxt_GotFocus);
            this.nTxt.LostFocus += new System.EventHandler(nTxt_LostFocus);
            this.nTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(nTxt_KeyDown);
        }

        /// <summary>
        /// Marks End and Return as handled and suppresses the key press, so neither key reaches the
        /// text box.
        /// </summary>
        private void nTxt_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.End ||
                    e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// The baseline is reset to 0 first, so a failed parse leaves 0 rather than the previous
        /// focus's value.
        /// </summary>
        void nTxt_GotFocus(object sender, EventArgs e)
        {
            this.nTxtValue = 0;
            try
            {
                this.nTxtValue = float.Parse(this.nTxt.Text);
            }
            catch
            {
            }
        }

        void nTxt_LostFocus(object sender, EventArgs e)
        {
            // Fires only when neither the box nor any child of it still holds focus.
            if (this.nTxt.ContainsFocus == false)
            {
                float newVal = 0;
                try
                {
                    newVal = float.Parse(this.nTxt.Text);
                }
                catch
                {
                }

                if (newVal != this.nTxtValue)
                {
                    if (this.onValueChanged != null)
                    {
                        this.onValueChanged();
                    }
                }
            }
        }
    }
}
