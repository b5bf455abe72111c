/*
 * Lets the user remap and rename the on-screen key chart buttons, and saves each accepted change
 * through the graphic window. On load, each button gets its default key, and the saved
 * button-name-to-key table is then applied over the defaults. The user can click a mapped button,
 * or hover a button and press a real key; either way a KeyUIStringInput dialog opens, and on OK
 * the button's key or name changes. Every OK'd edit runs ValidateSetting, which rejects duplicate
 * names or keys. If none are found, it writes the static Custom_BtnName_Key_Table and the global
 * short-name table and saves the hot keys. Cancel restores the names and the table captured at
 * load, and Reset goes back to the built-in layout.
 */
using System;
using System.Windows.Forms;
using LanlaNor;
using ReferenceKey = LanlaNor.KeyboardControler.ReferenceKey;
using System.Collections;
using System.Drawing;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Reuses the chart controls of KeyLayoutForm, hiding some of them and replacing the OK, Cancel
    /// and Reset behaviour with customization logic.
    /// </summary>
    public class KeyLayoutCustomizeForm : KeyLayoutForm
    {
        /// <summary>
        /// A copy of the static Custom_BtnName_Key_Table taken on Load, so Cancel can put it back
        /// after ValidateSetting has overwritten the static table during editing.
        /// </summary>
        private Hashtable Custom_BtnName_Key_Table_Save = null;    //Hashtable<string,Keys>

        #region override button settings ,mouse over events etc
        /// <summary>
        /// This starting value is replaced in the Shown handler by the real colour of btnCtrl,
        /// which is the colour every button is reset to.
        /// </summary>
        Color keyBtnNormalColor = Color.Gainsboro;
        Color keyBtnHighlightColor = Color.DeepSkyBlue;
        /// <summary>
        /// Every key button the user can edit, mapped to its Keys value, or to null when no key is
        /// assigned; the colour-reset loops cast each entry to Button, so only Buttons may be
        /// added.
        /// </summary>
        private Hashtable btn_key_table = new Hashtable();          //Hashtable<Control,Keys>
        /// <summary>
        /// The reverse map, Keys to button, built once from the default layout only;
        /// ValidateSetting uses it to highlight the buttons involved when two keys share a name.
        /// </summary>
        private Hashtable key_btn_table = new Hashtable();
        /// <summary>
        /// The default layout, kept unchanged so Reset can rebuild btn_key_table from it.
        /// </summary>
        Hashtable btn_key_table_Original = new Hashtable();         //Hashtable<Control,Keys>
        /// <summary>
        /// The short name of each non-arrow key at load time; Cancel writes these back with
        /// SetKeyShortName to undo renames that ValidateSetting has already applied.
        /// </summary>
        Hashtable key_txt_tb_Save = new Hashtable();                //Hashtable<Keys,string>

        ArrayList pressedKeyBtns = new ArrayList();

        /// <summary>
        /// On mousedown, set it to null, On mouseup, set it to the correct reference.
        /// </summary>
        Control mouseOverBtnInternal = null;
        /// <summary>
        /// On mousedown, set it to null, On mouseup, set it to the correct reference.
        /// </summary>
        Control mouseOverBtn { 
            get { return mouseOverBtnInternal; }
            // The help text is rewritten only when the hovered control changes, so repeated hover
            // events over the same button do not redraw it.
            set {
                if (value != mouseOverBtnInternal)
                {
                    string keyname = string.Empty;
                    if (value != null)
                    {
                        ReferenceKey key = GetButtonKey(value);
                        if (key != null)
                        {
                            keyname = key.key.ToString();
                        }
                    }
                    // The key name stays empty when the cursor leaves every button or the hovered
                    // button has no key, so only the help text shows.
                    this.textBox1.Text = strHelp + "\r\n" + keyname;
                }
                mouseOverBtnInternal = value;
            }
        }    
        #endregion

        string strHelp = "To REMAP/CLEAR a button, simply click the button to bring up a dialog. Alternaltively, use the following steps(recommended for REMAP): \r\n\r\n1. Move cursor over the button.\r\n2. Click the corresponding key on keyboard.\r\n3. Set the key name in the popup dialog and click OK to close the dialog.\r\n4. Keep cursor away from any buttons, press down the corresponding key on keyboard to check whether the correct button is hilighted.\r\n\r\n----------------";
        /// <summary>
        /// The hover help text is shown at once; the key tables are filled later in the Load
        /// handler, because their values depend on the saved customization.
        /// </summary>
        public KeyLayoutCustomizeForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.Load += new EventHandler(KeyLayoutFormDerived_Load);
            this.label1.Visible = false;
            this.btnResetHotKeys.Visible = true;
            this.Text = "Key Chart Layout Customization";
            this.btnResetHotKeys.Text = "Reset";
            this.textBox1.Text = strHelp;
            this.btnOK.Enabled = true;

            #region buttons that should be invisible in customization 
            ArrayList list = new ArrayList();
            list.Add(btnResetMouseButton);
            list.Add(cbxMultiKeys);
            list.Add(btnNone);
            list.Add(btnLeftArrow);
            list.Add(btnRightArrow);
            list.Add(btnUpArrow);
            list.Add(btnDownArrow);
            list.Add(btnEsc);
            list.Add(btnF1);
            list.Add(btnF2);
            list.Add(btnF3);
            list.Add(btnF4);
            list.Add(btnF5);
            list.Add(btnF6);
            list.Add(btnF7);
            list.Add(btnF8);
            list.Add(btnF9);
            list.Add(btnF10);
            list.Add(btnF11);
            list.Add(btnF12);
         
            // Only these three controls are hidden; the arrow and function key buttons stay
            // visible and remain in btn_key_table.
            ArrayList parents = new ArrayList();
            parents.Add(btnResetMouseButton);
            parents.Add(cbxMultiKeys);
            parents.Add(btnNone);
            
            foreach (object e_loopVariable in parents)
            {
                Control e = (Control)e_loopVariable;
                e.Visible = false;
            }
            #endregion
        }
        /// <summary>
        /// Order matters here: defaults first, then the copies of the defaults, then the saved
        /// overrides, then the listeners and button texts that read the final table.
        /// </summary>
        private void KeyLayoutFormDerived_Load(object sender, EventArgs e)
        {
            btn_key_table[btnCtrl] = Keys.ControlKey;
            btn_key_table[btnShift] = Keys.ShiftKey;
            btn_key_table[btnAlt] = Keys.Menu;

            btn_key_table[btnEsc] = Keys.Escape;
            btn_key_table[btnTab] = Keys.Tab;
            btn_key_table[btnCaps] = Keys.Capital;

            btn_key_table[btnSpace] = Keys.Space;
            btn_key_table[btnBackSpace] = Keys.Back;
            btn_key_table[btnOemtilde] = Keys.Oemtilde;

            btn_key_table[btnLeftBracket] = Keys.OemOpenBrackets;
            btn_key_table[btnRightBracket] = Keys.OemCloseBrackets;

            btn_key_table[btnSemiColon] = Keys.OemSemicolon;
            btn_key_table[btnQuote] = Keys.OemQuotes;
            btn_key_table[btnComma] = Keys.Oemcomma;
            btn_key_table[btnPeriod] = Keys.OemPeriod;
            btn_key_table[btnQuestion] = Keys.OemQuestion;
            btn_key_table[btnPipe] = Keys.OemPipe;
            btn_key_table[btnMinus] = Keys.OemMinus;
            btn_key_table[btnPlus] = Keys.Oemplus;

            btn_key_table[btnInsert] = Keys.Insert;
            btn_key_table[btnDelete] = Keys.Delete;

            btn_key_table[btnA] = Keys.A;
            btn_key_table[btnB] = Keys.B;
            btn_key_table[btnC] = Keys.C;
            btn_key_table[btnD] = Keys.D;
            btn_key_table[btnE] = Keys.E;
            btn_key_table[btnF] = Keys.F;
            btn_key_table[btnG] = Keys.G;
            btn_key_table[btnH] = Keys.H;
            btn_key_table[btnI] = Keys.I;
            btn_key_table[btnJ] = Keys.J;
            btn_key_table[btnK] = Keys.K;
            btn_key_table[btnL] = Keys.L;
            btn_key_table[btnM] = Keys.M;
            btn_key_table[btnN] = Keys.N;
            btn_key_table[btnO] = Keys.O;
            btn_key_table[btnP] = Keys.P;
            btn_key_table[btnQ] = Keys.Q;
            btn_key_table[btnR] = Keys.R;
            btn_key_table[btnS] = Keys.S;
            btn_key_table[btnT] = Keys.T;
            btn_key_table[btnU] = Keys.U;
            btn_key_table[btnV] = Keys.V;
            btn_key_table[btnW] = Keys.W;
            btn_key_table[btnX] = Keys.X;
            btn_key_table[btnY] = Keys.Y;
            btn_key_table[btnZ] = Keys.Z;

            btn_key_table[btn1] = Keys.D1;
            btn_key_table[btn2] = Keys.D2;
            btn_key_table[btn3] = Keys.D3;
            btn_key_table[btn4] = Keys.D4;
            btn_key_table[btn5] = Keys.D5;
            btn_key_table[btn6] = Keys.D6;
            btn_key_table[btn7] = Keys.D7;
            btn_key_table[btn8] = Keys.D8;
            btn_key_table[btn9] = Keys.D9;
            btn_key_table[btn0] = Keys.D0;

            btn_key_table[btnN1] = Keys.NumPad1;
            btn_key_table[btnN2] = Keys.NumPad2;
            btn_key_table[btnN3] = Keys.NumPad3;
            btn_key_table[btnN4] = Keys.NumPad4;
            btn_key_table[btnN5] = Keys.NumPad5;
            btn_key_table[btnN6] = Keys.NumPad6;
            btn_key_table[btnN7] = Keys.NumPad7;
            btn_key_table[btnN8] = Keys.NumPad8;
            btn_key_table[btnN9] = Keys.NumPad9;
            btn_key_table[btnN0] = Keys.NumPad0;

            btn_key_table[btnDecimal] = Keys.Decimal;
            btn_key_table[btnDivide] = Keys.Divide;
            btn_key_table[btnMultiply] = Keys.Multiply;
            btn_key_table[btnSubtract] = Keys.Subtract;
            btn_key_table[btnAdd] = Keys.Add;

            btn_key_table[btnPageUp] = Keys.Prior;
            btn_key_table[btnPageDown] = Keys.Next;

            btn_key_table[btnUpArrow] = Keys.Up;
            btn_key_table[btnDownArrow] = Keys.Down;
            btn_key_table[btnLeftArrow] = Keys.Left;
            btn_key_table[btnRightArrow] = Keys.Right;

            btn_key_table[btnF1] = Keys.F1;
            btn_key_table[btnF2] = Keys.F2;
            btn_key_table[btnF3] = Keys.F3;
            btn_key_table[btnF4] = Keys.F4;
            btn_key_table[btnF5] = Keys.F5;
            btn_key_table[btnF6] = Keys.F6;
            btn_key_table[btnF7] = Keys.F7;
            btn_key_table[btnF8] = Keys.F8;
            btn_key_table[btnF9] = Keys.F9;
            btn_key_table[btnF10] = Keys.F10;
            btn_key_table[btnF11] = Keys.F11;
            btn_key_table[btnF12] = Keys.F12;

            btn_key_table[btnHome] = Keys.Home;
            btn_key_table[btnEnd] = Keys.End;

            // The extra buttons start with no key but are stored as entries, so the loops below
            // give them listeners and they take part in validation once a key is assigned.
            btn_key_table[btnExtraKey1] = null;
            btn_key_table[btnExtraKey2] = null;
            btn_key_table[btnExtraKey3] = null;
            btn_key_table[btnExtraKey4] = null;
            btn_key_table[btnExtraKey5] = null;
            btn_key_table[btnExtraKey6] = null;
            btn_key_table[btnExtraKey7] = null;
            btn_key_table[btnExtraKey8] = null;
            btn_key_table[btnExtraKey9] = null;
            btn_key_table[btnExtraKey10] = null;
            btn_key_table[btnExtraKey11] = null;
            btn_key_table[btnExtraKey12] = null;
            btn_key_table[btnExtraKey13] = null;
            btn_key_table[btnExtraKey14] = null;
            btn_key_table[btnExtraKey15] = null;
            btn_key_table[btnExtraKey16] = null;
            btn_key_table[btnExtraKey17] = null;

            #region make a copy of the button/key table
            // Runs before the saved overrides are applied, so btn_key_table_Original and
            // key_btn_table always hold the built-in layout.
            foreach (Control btn in btn_key_table.Keys)
            {
                if (btn_key_table[btn] != null)
                {
                    btn_key_table_Original[btn] = (Keys)btn_key_table[btn];
                    //direct map for the input, not taking un-customizable buttons into account
                    key_btn_table[btn_key_table[btn]] = btn;
                }
                else
                {
                    btn_key_table_Original[btn] = null;
                }
            }
            #endregion

            #region return from already saved new key customization state
            // Saved overrides exist only after an earlier successful ValidateSetting; when the
            // table is null, the defaults stay in force.
            if (Custom_BtnName_Key_Table!=null)
            {
                Custom_BtnName_Key_Table_Save = new Hashtable();
                foreach (object key in Custom_BtnName_Key_Table.Keys)
                {
                    Custom_BtnName_Key_Table_Save[key] = Custom_BtnName_Key_Table[key];
                }
                #region load from previsouly saved "Custom_BtnName_Key_Table"
                // Each button is matched by its Name against the saved table; a button whose name
                // is missing gets null, so a saved layout that left a key unassigned stays
                // unassigned.
                Hashtable table = new Hashtable();
                //flush the static table
                foreach (Control btn in btn_key_table.Keys)
                {
                    table[btn] = null;
                    foreach (string btnName in Custom_BtnName_Key_Table.Keys)
                    {
                        if (btn.Name == btnName)
                        {
                            table[btn] = (Keys)Custom_BtnName_Key_Table[btnName];
                            break;
                        }
                    }
                }
                btn_key_table = table;
                #endregion
            } 
            #endregion


            #region register the listeners
            //register the listeners for each key button
            foreach (Control btn in btn_key_table.Keys)
            {
                // Tag holds the button's current key name and is what ValidateSetting compares;
                // Text is only the visible label.
                btn.Click += new EventHandler(btn_Click);
                btn.MouseHover += new EventHandler(btn_MouseHover);
                btn.MouseLeave += new EventHandler(btn_MouseLeave);

                //set the default text for all keys
                btn.Text = string.Empty;
                // Tag is cleared first so a button without a key, or whose key has no short name,
                // carries no name into the duplicate checks.
                btn.Tag = null;
                if (btn_key_table[btn] != null)
                {
                    Keys key = (Keys)btn_key_table[btn];
                    string keyname = LanlaNor.KeyboardControler.GetKeyShortName(key);
                    if (keyname != null)
                    {
                        string name = keyname;
                        btn.Tag = name;
                        
                        // Arrow buttons get a Tag but keep an empty Text, so their names count in
                        // validation but are never drawn on them.
                        if (btn != btnUpArrow &&
                            btn != btnDownArrow &&
                            btn != btnLeftArrow &&
                            btn != btnRightArrow)
                        {
                            btn.Text = name;
                            // Only keys shown on non-arrow buttons are recorded, so Cancel
                            // restores just those names.
                            key_txt_tb_Save[key] = keyname;
                        }
                    }
                }
            }
            // btnNone is not in btn_key_table, so in btn_Click the lookup yields null and no
            // dialog opens.
            btnNone.Click += new EventHandler(btn_Click);
            #endregion

            //register the listener for key events
            this.KeyPreview = true;
            // KeyPreview lets the form receive key presses even while a button has focus, which
            // the hover-then-press remap needs.
            this.KeyDown += new KeyEventHandler(KeyLayoutFormDerived_KeyDown);
            this.KeyUp += new KeyEventHandler(KeyLayoutFormDerived_KeyUp);

            this.Shown += new EventHandler(KeyLayoutCustomizeForm_Shown);
        }

        private void KeyLayoutCustomizeForm_Shown(object sender, EventArgs e)
        {

            // Read on Shown, so the colour the reset loops use is the colour the buttons actually
            // display.
            this.keyBtnNormalColor = btnCtrl.BackColor;
        }

        /// <summary>
        /// Remaps the hovered button to the key just pressed; with no hovered button, a key press
        /// only clears the highlights.
        /// </summary>
        private void KeyLayoutFormDerived_KeyDown(object sender, KeyEventArgs e)
        {
            Control btn = (Control)this.mouseOverBtn;
            //keys that are not in the support table are ignored
            if (null != btn)
            {
                Keys newKey = e.KeyCode;

                if (LanlaNor.KeyboardControler.IsKeyValid(newKey))
                {
                    Color c = btn.BackColor;
                    btn.BackColor = keyBtnHighlightColor;
                    // The pressed key is passed as the starting key and the button's current Tag
                    // as the starting name.
                    KeyUIStringInput formKeyInput = new KeyUIStringInput(new ReferenceKey(newKey), LanlaNor.KeyboardControler.ValidKeys, btn.Tag != null ? (string)btn.Tag : string.Empty, false, this.graphicWindow, null);
                    if ((DialogResult.OK == this.graphicWindow.ShowDialog((Form)formKeyInput)))
                    {
                        // An index outside ValidKeys means the user cleared the button, so its
                        // name and key are both removed.
                        if (formKeyInput.SelectedKeyIndex < 0 || formKeyInput.SelectedKeyIndex > KeyboardControler.ValidKeys.Count - 1)
                        {
                            //The button has been deleted
                            btn.Text = string.Empty;
                            btn.Tag = null;

                            btn_key_table[btn] = null;
                        }
                        else if (formKeyInput.StrKey != null && formKeyInput.StrKey.Trim() != string.Empty)
                        {
                            string keyString = formKeyInput.StrKey.Trim();
                            btn.Tag = keyString;
                            #region arrow keys are not useable for renaming
                            if (btn != btnUpArrow &&
                                btn != btnDownArrow &&
                                btn != btnLeftArrow &&
                                btn != btnRightArrow)
                            {
                                btn.Text = keyString;
                            }
                            #endregion
                            // Here the button takes the physically pressed key, not the key
                            // selected in the dialog; btn_Click uses the selected key instead.
                            btn_key_table[btn] = newKey;
                        }

                        #region reset button colors
                        foreach (object key in btn_key_table.Keys)
                        {
                            ((Button)key).BackColor = keyBtnNormalColor;
                        }
                        #endregion
                        // Runs even when the name was blank and nothing changed; if the check
                        // passes, the settings are saved right away.
                        ValidateSetting();
                    }
                    else
                    {
                        btn.BackColor = c;
                    }
                }
                else
                {
                    // Keys that IsKeyValid rejects are reported and never reach the table.
                    MessageBox.Show(newKey.ToString() + "  is not setup for customizing.");
                }
            }
            else
            {
                #region reset button colors
                // Pressing a key away from every button clears any highlight left by an earlier
                // failed validation.
                foreach (object key in btn_key_table.Keys)
                {
                    ((Button)key).BackColor = keyBtnNormalColor;
                }
                #endregion
            }
        }

        /// <summary>
        /// Clears highlights on every key release, including those set by a failed validation.
        /// </summary>
        private void KeyLayoutFormDerived_KeyUp(object sender, KeyEventArgs e)
        {
            #region reset button colors
            foreach (object key in btn_key_table.Keys)
            {
                ((Button)key).BackColor = keyBtnNormalColor;
            }
            #endregion
        }

        /// <summary>
        /// Only a button that currently has a key opens the dialog; extra buttons with no key and
        /// buttons cleared earlier ignore clicks.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            ReferenceKey key = null;
            if (btn_key_table[sender] != null)
            {
                key = new ReferenceKey((Keys)btn_key_table[sender]);
            }
            if (null != key)
            {
                Color c = ((Control)sender).BackColor;

                #region highlight key btn
                ((Control)sender).BackColor = keyBtnHighlightColor;
                #endregion

                ArrayList validkeys = LanlaNor.KeyboardControler.ValidKeys;
                Control btn = (Control)sender;
                // Passes true where the key-press path passes false; the dialog's use of that flag
                // is defined in KeyUIStringInput.
                KeyUIStringInput formKeyInput = new KeyUIStringInput(key, validkeys, btn.Tag != null ? (string)btn.Tag : string.Empty, true, this.graphicWindow, null);


                if ((DialogResult.OK == this.graphicWindow.ShowDialog((Form)formKeyInput)))
                {
                    if (formKeyInput.SelectedKeyIndex < 0 || formKeyInput.SelectedKeyIndex > KeyboardControler.ValidKeys.Count - 1)
                    {
                        //The button has been deleted
                        btn.Text = string.Empty;
                        btn.Tag = null;

                        btn_key_table[btn] = null;
                    }
                    else if (formKeyInput.StrKey != null && formKeyInput.StrKey.Trim() != string.Empty && formKeyInput.SelectedKeyIndex>-1)
                    {
                        string keyString = formKeyInput.StrKey.Trim();
                        btn.Tag = keyString;
                        #region arrow keys are not useable for renaming
                        if (btn != btnUpArrow &&
                            btn != btnDownArrow &&
                            btn != btnLeftArrow &&
                            btn != btnRightArrow)
                        {
                            btn.Text = keyString;
                        }
                        #endregion

                        #region update the static key table
                        // The new key is taken from ValidKeys at the selected index, which the
                        // branch above has already bounded to the list's range.
                        btn_key_table[btn] = (Keys)validkeys[formKeyInput.SelectedKeyIndex];
                        #endregion
                    }

                    #region reset button colors
                    foreach (object keyBtn in btn_key_table.Keys )
                    {
                        ((Button)keyBtn).BackColor = keyBtnNormalColor;
                    }
                    #endregion
                    // Runs after the colour reset, so any duplicate that validation finds stays
                    // highlighted.
                    ValidateSetting();
                }
                else
                {
                    ((Control)sender).BackColor = c;
                }
            }
        }

        private void btn_MouseHover(object sender, EventArgs e)
        {
            mouseOverBtn = (Control)sender;
        }
        private void btn_MouseLeave(object sender, EventArgs e)
        {
            mouseOverBtn = null;
        }

        /// <summary>
        /// The form closes with OK only if validation passes; otherwise it stays open with the
        /// offending buttons highlighted.
        /// </summary>
        protected override void btnOK_Click(object sender, EventArgs e)
        {
            if (ValidateSetting())
            {

                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Undoes renames and remaps that earlier validations already applied to the static tables.
        /// </summary>
        protected override void btnCancel_Click(object sender, EventArgs e)
        {
            foreach (object keyObj in key_txt_tb_Save.Keys)
            {
                Keys key=(Keys)keyObj;
                KeyboardControler.SetKeyShortName(key,(string)key_txt_tb_Save[keyObj]);
            }
            // Restores the copy taken on Load, which is null when no customization was saved, so
            // the defaults apply again.
            Custom_BtnName_Key_Table = Custom_BtnName_Key_Table_Save;
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Runs three duplicate checks and stops at the first failure, returning false after
        /// highlighting the pair and showing a message. Only when every check passes does it update
        /// the static tables and save.
        /// </summary>
        private bool ValidateSetting()
        {
            #region check if any key is assigned to more than one button
            // The first check compares button names (Tag); each pair is compared twice, so the
            // cost grows with the square of the button count.
            foreach (Control btn1 in btn_key_table.Keys)
            {
                foreach (Control btn2 in btn_key_table.Keys)
                {
                    if (btn2 != btn1 && btn2.Tag != null && btn1.Tag != null && (string)btn2.Tag == (string)btn1.Tag)
                    {
                        btn2.BackColor = btn1.BackColor = this.keyBtnHighlightColor;
                        MessageBox.Show("Key name  " + (string)btn1.Tag + "  is used more than once.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            #endregion

            // Builds the key names as they would be after this change. Buttons override the global
            // short name of their key, and keys on no named button keep their current global name.
            Hashtable table = KeyboardControler.Key_ShortName_table;
            Hashtable mergedNameTable = new Hashtable();
            // Example: with A named "A" and B named "B" in the global table, if btnA now maps to
            // Keys.B with Tag "Jump", then B becomes "Jump" and A keeps "A", since no named button
            // maps to it. Keys assigned to buttons but absent from the global table are left out.
            foreach (object key in table.Keys)
            {
                bool assigned = false;
                foreach (Control btn in btn_key_table.Keys)
                {
                    if ((btn_key_table[btn] != null) &&
                        ((Keys)btn_key_table[btn]) == (Keys)key &&
                        btn.Tag != null)
                    {
                        mergedNameTable[key] = (string)btn.Tag;
                        assigned = true;
                        break;
                    }
                }
                if (!assigned)
                {
                    mergedNameTable[key] = (string)table[key];
                }
            }
            table = mergedNameTable;

            #region check if any key is assigned to more than one button
            // The second check catches a new button name that equals the name of a key not shown
            // on any button, which the first check cannot see.
            foreach (object key in table.Keys)
            {
                foreach (object key2 in table.Keys)
                {
                    if (key != key2 && (string)table[key] == (string)table[key2])
                    {
                        // Only keys from the default layout have an entry in key_btn_table, so a
                        // clash involving any other key shows the message without a highlight.
                        if (key_btn_table[key] != null)
                        {
                            ((Control)key_btn_table[key]).BackColor = keyBtnHighlightColor;
                        }
                        if (key_btn_table[key2] != null)
                        {
                            ((Control)key_btn_table[key2]).BackColor = keyBtnHighlightColor;
                        }

                        MessageBox.Show("Key name  " + (string)table[key] + "  is used more than once.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            #endregion

            #region check if any button has been assigned to more than one shorcut key
            // The third check rejects the same Keys value on two buttons; the message uses the
            // visible text, which is empty for arrow buttons.
            foreach (Control btn1 in btn_key_table.Keys)
            {
                foreach (Control btn2 in btn_key_table.Keys)
                {
                    if (btn2 != btn1 &&
                        btn_key_table[btn2]!=null &&
                        btn_key_table[btn1]!=null &&
                        (Keys)btn_key_table[btn2]==(Keys)btn_key_table[btn1])
                    {
                        btn2.BackColor = btn1.BackColor = this.keyBtnHighlightColor;
                        MessageBox.Show("Key  " + 
                            btn1.Text.Trim() + 
                            "  or  " + 
                            btn2.Text.Trim() + "  is assigned to more than one button.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            #endregion

            #region setup a new button-key hash table
            // Stored by button Name rather than by control, so the Load handler of a later
            // instance can match the layout to its own new buttons.
            Hashtable buttonKeyTable = new Hashtable();
            foreach (Control btn in btn_key_table.Keys)
            {
                if (btn_key_table[btn] != null)
                {
                    buttonKeyTable[btn.Name] = (Keys)btn_key_table[btn];
                }
            }
            // Written here, before Cancel is pressed; that is why Load keeps a copy for Cancel to
            // restore.
            Custom_BtnName_Key_Table = buttonKeyTable;
            #endregion 

            #region adjist the table if the user leaves some new added key not assigned
            // Makes the merged names the global short names for all keys in the global table,
            // including keys on no button.
            KeyboardControler.SetCustomKeyShortNameTable(table);
            #endregion

            ((AnimationDesignGraphicWindow)(object)graphicWindow).SaveHotKeySettings();
            
            ((AnimationDesignGraphicWindow)(object)graphicWindow).OnKeyChartChanged();

            // Returns true only after both static tables are updated, the settings saved and the
            // key chart change signalled.
            return true;
        }

        /// <summary>
        /// After the Yes confirmation, clears the saved layout and the global names, rebuilds the
        /// buttons from the default layout, saves, and closes the form.
        /// </summary>
        protected override void btnResetHotKeys_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == MessageBox.Show("Are you sure you want to remove all the customized settings?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                LanlaNor.KeyboardControler.ResetKeyShortNameTable();
                KeyLayoutForm.Custom_BtnName_Key_Table = null;
                // Cleared and refilled from the original copy, so buttons remapped in this session
                // get their default keys back.
                btn_key_table.Clear();

                #region copy ori[ginal table and refresh the gui
                // Texts come from the freshly reset short-name table; Tags are not touched here.
                foreach (Button btn in btn_key_table_Original.Keys)
                {
                    if (btn_key_table_Original[btn] != null)
                    {
                        btn_key_table[btn] = (Keys)btn_key_table_Original[btn];
                    }
                    else
                    {
                        btn_key_table[btn] = null;
                    }

                    btn.Text = string.Empty;
                    if (btn_key_table[btn] != null)
                    {
                        string btnShortName = KeyboardControler.GetKeyShortName((Keys)btn_key_table[btn]);
                        if (btnShortName != null)
                        {
                            btn.Text = btnShortName;
                        }
                    }
                }
                #endregion

                // The base handler runs after the tables are rebuilt and before the settings are
                // saved.
                base.btnResetHotKeys_Click(sender, e);

                //save
                ((AnimationDesignGraphicWindow)(object)graphicWindow).SaveHotKeySettings();
                ((AnimationDesignGraphicWindow)(object)graphicWindow).OnKeyChartChanged();

                // The form closes without setting a DialogResult.
                this.Close();
            }
            
        }

        /// <summary>
        /// Returns null for a null control, for a button with no key, or when the lookup throws;
        /// errors are shown only when the static debug flag is set.
        /// </summary>
        private ReferenceKey GetButtonKey(Control ctrl)
        {
            ReferenceKey key = null;
            if (ctrl != null)
            {
                try
                {
                    if (btn_key_table[ctrl] != null)
                    {
                        key = new ReferenceKey((Keys)btn_key_table[ctrl]);
                    }
                }
                catch (Exception err)
                {
                    // Outside debug mode the exception is dropped and the caller sees null.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(err.ToString());
                    }
                }
            }
            return key;
        }

        /// <summary>
        /// Return and Tab are marked handled before the base raises KeyDown; the registered handler
        /// ignores Handled, so it still runs for them.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
            {
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Every character is marked handled, so with KeyPreview on, typed characters are not
        /// passed on to the focused control.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = true;
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Key releases are likewise marked handled before the KeyUp handler clears the highlights.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            e.Handled = true;
            base.OnKeyUp(e);
        }
    }
}
