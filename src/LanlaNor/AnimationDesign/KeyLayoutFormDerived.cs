/*
 * Shows an on-screen keyboard and lets the user assign either one key or a combination of up to
 * four keys, returning the choice through the setKey or setKeyCombo delegate and closing with
 * DialogResult.OK when that delegate accepts it. On Load the form maps each key button to a Keys
 * value, hides the buttons that have no key, and sets up the single-key or multi-key view from
 * cbxMultiKeys. In multi-key mode a button's highlight colour is the selection state itself:
 * clicks and physical key presses toggle it, and OK reads it back. In single-key mode, keys
 * already taken are greyed out and disabled, and the target's current key is highlighted. Hovering
 * over a button lists the tools whose hot keys include that key.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

using LanlaNor;
namespace LanlaNor.AnimationDesign
{
    public class KeyLayoutFormDerived : KeyLayoutForm
    {
        /// <summary>
        /// Callback for single-key mode; receives the target control and the chosen key's short
        /// name, or null when btnNone or an unmapped button is clicked. Returning true closes the
        /// form with OK.
        /// </summary>
        public delegate bool SetKey(Control targetControl, string strKey);
        /// <summary>
        /// Callback that receives a list of key short names. In multi-key mode it must be assigned,
        /// because btn_Click and btnOK_Click call it without a null check. Returning true closes
        /// the form with OK.
        /// </summary>
        public delegate bool SetKeyCombo(ArrayList strKeys);

        /// <summary>
        /// When this is null in single-key mode, btn_Click falls back to setKeyCombo with a
        /// one-element list.
        /// </summary>
        public SetKey setKey;
        public SetKeyCombo setKeyCombo;

        /// <summary>
        /// Set just before the form closes with OK from the reset buttons, so after the dialog
        /// returns the caller can tell a reset apart from a key choice.
        /// </summary>
        public bool ResetHotKeys; 
        public bool ResetMouseButton;
        public bool MultiKeys
        {
            get { return cbxMultiKeys.Checked; }
        }

        /// <summary>
        /// Colour of an unselected button. btn_Click, pressedKeys and the Shown handler compare
        /// BackColor against these two colours, so changing either one changes the selection logic,
        /// not only how the form looks.
        /// </summary>
        private System.Drawing.Color keyBtnNormalColor = System.Drawing.Color.Gainsboro;
        private System.Drawing.Color keyBtnHighlightColor = System.Drawing.Color.DeepSkyBlue;
        /// <summary>
        /// Maps each key button Control to a boxed Keys value, or to null for a button with no key.
        /// Buttons mapped to null are hidden on Load, and every lookup checks for null before
        /// casting.
        /// </summary>
        private System.Collections.Hashtable btn_key_table = new System.Collections.Hashtable();

        private Control targetControl;
        /// <summary>
        /// Short names of keys already in use. Single-key mode greys these out; multi-key mode
        /// lists them as the original keys in the title.
        /// </summary>
        private System.Collections.ArrayList usedKeyStrings;
        /// <summary>
        /// An ArrayList of ArrayLists of ITool, walked two levels deep by GetUsingTools.
        /// </summary>
        private System.Collections.ArrayList arTools;
        /// <summary>
        /// Buttons that were greyed out or highlighted in single-key mode; the Shown handler checks
        /// this list to decide whether btnCtrl's colour can be taken as the normal colour.
        /// </summary>
        private System.Collections.ArrayList usedButtons = new System.Collections.ArrayList();

        /// <summary>
        /// The two lists exclude each other: adding to one clears the other, and whichever is
        /// non-empty, selected first, drives the title and pressedKeys.
        /// </summary>
        private System.Collections.ArrayList selectedKeyBtns = new ArrayList();
        private System.Collections.ArrayList pressedKeyBtns = new ArrayList();

        /// <summary>
        /// Key under the mouse at the last hover, so the tool list is rebuilt only when the hovered
        /// key changes.
        /// </summary>
        private LanlaNor.KeyboardControler.ReferenceKey mouseOverKey;

        /// <summary>
        /// Built only in multi-key mode from usedKeyStrings as button labels separated by two
        /// spaces, and shown in the title.
        /// </summary>
        private string originalKeyString;

        /// <summary>
        /// The Load handler is attached here rather than the mapping being built here, so the key
        /// table is filled when the form loads. With no target control there is nothing to reset,
        /// so both reset buttons are hidden.
        /// </summary>
        public KeyLayoutFormDerived(Control targetControl, ArrayList usedKeyStrings, ArrayList arTools, LanlaNor.BaseGraphicWindow graphicWindow, LanlaNor.FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.targetControl = targetControl;
            this.usedKeyStrings = usedKeyStrings;
            this.arTools = arTools;
            this.Load += new EventHandler(KeyLayoutFormDerived_Load);
            this.cbxMultiKeys.CheckedChanged += new System.EventHandler(cbxMultiKeys_CheckedChanged);
         if (targetControl == null)
         {
            this.btnResetHotKeys.Visible = false;
            this.btnResetMouseButton.Visible = false;
         }
         this.Shown += new System.EventHandler(this.KeyLayoutFormDerived_Shown);
      }

      /// <summary>
      /// Takes btnCtrl's current colour as the normal colour, but only when single-key mode has not
      /// greyed out or highlighted btnCtrl; otherwise that grey or highlight colour would become
      /// the normal colour.
      /// </summary>
      private void KeyLayoutFormDerived_Shown(object sender, EventArgs e)
      {
         if (!this.usedButtons.Contains(this.btnCtrl))
         {
            this.keyBtnNormalColor = this.btnCtrl.BackColor;
         }
      }
        private void KeyLayoutFormDerived_Load(object sender, EventArgs e)
        {
            #region binding keys

            // Default mapping from on-screen buttons to virtual keys; Alt is Keys.Menu, and Page
            // Up and Page Down are Keys.Prior and Keys.Next.
            this.btn_key_table[this.btnCtrl] = Keys.ControlKey;
            this.btn_key_table[this.btnShift] = Keys.ShiftKey;
            this.btn_key_table[this.btnAlt] = Keys.Menu;
            this.btn_key_table[this.btnEsc] = Keys.Escape;
            this.btn_key_table[this.btnTab] = Keys.Tab;
            this.btn_key_table[this.btnCaps] = Keys.Capital;
            this.btn_key_table[this.btnSpace] = Keys.Space;
            this.btn_key_table[this.btnBackSpace] = Keys.Back;
            this.btn_key_table[this.btnOemtilde] = Keys.Oemtilde;
            this.btn_key_table[this.btnLeftBracket] = Keys.OemOpenBrackets;
            this.btn_key_table[this.btnRightBracket] = Keys.OemCloseBrackets;
            this.btn_key_table[this.btnSemiColon] = Keys.OemSemicolon;
            this.btn_key_table[this.btnQuote] = Keys.OemQuotes;
            this.btn_key_table[this.btnComma] = Keys.Oemcomma;
            this.btn_key_table[this.btnPeriod] = Keys.OemPeriod;
            this.btn_key_table[this.btnQuestion] = Keys.OemQuestion;
            this.btn_key_table[this.btnPipe] = Keys.OemPipe;
            this.btn_key_table[this.btnMinus] = Keys.OemMinus;
            this.btn_key_table[this.btnPlus] = Keys.Oemplus;
            this.btn_key_table[this.btnInsert] = Keys.Insert;
            this.btn_key_table[this.btnDelete] = Keys.Delete;
            this.btn_key_table[this.btnA] = Keys.A;
            this.btn_key_table[this.btnB] = Keys.B;
            this.btn_key_table[this.btnC] = Keys.C;
            this.btn_key_table[this.btnD] = Keys.D;
            this.btn_key_table[this.btnE] = Keys.E;
            this.btn_key_table[this.btnF] = Keys.F;
            this.btn_key_table[this.btnG] = Keys.G;
            this.btn_key_table[this.btnH] = Keys.H;
            this.btn_key_table[this.btnI] = Keys.I;
            this.btn_key_table[this.btnJ] = Keys.J;
            this.btn_key_table[this.btnK] = Keys.K;
            this.btn_key_table[this.btnL] = Keys.L;
            this.btn_key_table[this.btnM] = Keys.M;
            this.btn_key_table[this.btnN] = Keys.N;
            this.btn_key_table[this.btnO] = Keys.O;
            this.btn_key_table[this.btnP] = Keys.P;
            this.btn_key_table[this.btnQ] = Keys.Q;
            this.btn_key_table[this.btnR] = Keys.R;
            this.btn_key_table[this.btnS] = Keys.S;
            this.btn_key_table[this.btnT] = Keys.T;
            this.btn_key_table[this.btnU] = Keys.U;
            this.btn_key_table[this.btnV] = Keys.V;
            this.btn_key_table[this.btnW] = Keys.W;
            this.btn_key_table[this.btnX] = Keys.X;
            this.btn_key_table[this.btnY] = Keys.Y;
            this.btn_key_table[this.btnZ] = Keys.Z;
            this.btn_key_table[this.btn1] = Keys.D1;
            this.btn_key_table[this.btn2] = Keys.D2;
            this.btn_key_table[this.btn3] = Keys.D3;
            this.btn_key_table[this.btn4] = Keys.D4;
            this.btn_key_table[this.btn5] = Keys.D5;
            this.btn_key_table[this.btn6] = Keys.D6;
            this.btn_key_table[this.btn7] = Keys.D7;
            this.btn_key_table[this.btn8] = Keys.D8;
            this.btn_key_table[this.btn9] = Keys.D9;
            this.btn_key_table[this.btn0] = Keys.D0;
            this.btn_key_table[this.btnN1] = Keys.NumPad1;
            this.btn_key_table[this.btnN2] = Keys.NumPad2;
            this.btn_key_table[this.btnN3] = Keys.NumPad3;
            this.btn_key_table[this.btnN4] = Keys.NumPad4;
            this.btn_key_table[this.btnN5] = Keys.NumPad5;
            this.btn_key_table[this.btnN6] = Keys.NumPad6;
            this.btn_key_table[this.btnN7] = Keys.NumPad7;
            this.btn_key_table[this.btnN8] = Keys.NumPad8;
            this.btn_key_table[this.btnN9] = Keys.NumPad9;
            this.btn_key_table[this.btnN0] = Keys.NumPad0;
            this.btn_key_table[this.btnDecimal] = Keys.Decimal;
            this.btn_key_table[this.btnDivide] = Keys.Divide;
            this.btn_key_table[this.btnMultiply] = Keys.Multiply;
            this.btn_key_table[this.btnSubtract] = Keys.Subtract;
            this.btn_key_table[this.btnAdd] = Keys.Add;
            this.btn_key_table[this.btnPageUp] = Keys.Prior;
            this.btn_key_table[this.btnPageDown] = Keys.Next;
            this.btn_key_table[this.btnUpArrow] = Keys.Up;
            this.btn_key_table[this.btnDownArrow] = Keys.Down;
            this.btn_key_table[this.btnLeftArrow] = Keys.Left;
            this.btn_key_table[this.btnRightArrow] = Keys.Right;
            this.btn_key_table[this.btnHome] = Keys.Home;
            this.btn_key_table[this.btnEnd] = Keys.End;
            this.btn_key_table[this.btnF1] = Keys.F1;
            this.btn_key_table[this.btnF2] = Keys.F2;
            this.btn_key_table[this.btnF3] = Keys.F3;
            this.btn_key_table[this.btnF4] = Keys.F4;
            this.btn_key_table[this.btnF5] = Keys.F5;
            this.btn_key_table[this.btnF6] = Keys.F6;
            this.btn_key_table[this.btnF7] = Keys.F7;
            this.btn_key_table[this.btnF8] = Keys.F8;
            this.btn_key_table[this.btnF9] = Keys.F9;
            this.btn_key_table[this.btnF10] = Keys.F10;
            this.btn_key_table[this.btnF11] = Keys.F11;
            this.btn_key_table[this.btnF12] = Keys.F12;

            // The extra buttons are registered with no key, so they get event handlers but are
            // hidden below unless a custom table gives them one.
            this.btn_key_table[this.btnExtraKey1] = null;
            this.btn_key_table[this.btnExtraKey2] = null;
            this.btn_key_table[this.btnExtraKey3] = null;
            this.btn_key_table[this.btnExtraKey4] = null;
            this.btn_key_table[this.btnExtraKey5] = null;
            this.btn_key_table[this.btnExtraKey6] = null;
            this.btn_key_table[this.btnExtraKey7] = null;
            this.btn_key_table[this.btnExtraKey8] = null;
            this.btn_key_table[this.btnExtraKey9] = null;
            this.btn_key_table[this.btnExtraKey10] = null;
            this.btn_key_table[this.btnExtraKey11] = null;
            this.btn_key_table[this.btnExtraKey12] = null;
            this.btn_key_table[this.btnExtraKey13] = null;
            this.btn_key_table[this.btnExtraKey14] = null;
            this.btn_key_table[this.btnExtraKey15] = null;
            this.btn_key_table[this.btnExtraKey16] = null;
            this.btn_key_table[this.btnExtraKey17] = null;


            // A custom name-to-key table replaces the whole mapping: each button is looked up by
            // its Name, and any button whose name is not in the table becomes null and is hidden.
            // For example, a table holding only "btnA" leaves just btnA visible.
            if (KeyLayoutForm.Custom_BtnName_Key_Table != null)
            {
                Hashtable t = new Hashtable();
                foreach (Control c in this.btn_key_table.Keys)
                {
                    t[c] = null;
                    foreach (string name in KeyLayoutForm.Custom_BtnName_Key_Table.Keys)
                    {
                        if (c.Name == name)
                        {
                            t[c] = (Keys)KeyLayoutForm.Custom_BtnName_Key_Table[name];
                            break;
                        }
                    }
                }
                this.btn_key_table = t;
            }


            // Every button in the table gets the click and hover handlers, then a label from the
            // key's short name. The arrow buttons keep an empty Text, which is why GetKeyStr names
            // them itself.
            foreach (Control ctrl in this.btn_key_table.Keys)
            {
                ctrl.Click += new EventHandler(btn_Click);
                ctrl.MouseHover += new EventHandler(btn_MouseHover);

                ctrl.Text = string.Empty;
                if (ctrl != this.btnUpArrow && ctrl != this.btnDownArrow && ctrl != this.btnLeftArrow && ctrl != this.btnRightArrow)
                {
                    if (this.btn_key_table[ctrl] != null)
                    {
                        string shortName = KeyboardControler.GetKeyShortName((Keys)this.btn_key_table[ctrl]);
                        if (shortName != null)
                        {
                            ctrl.Text = shortName;
                        }
                    }
                }

                if (this.btn_key_table[ctrl] == null)
                {
                    ctrl.Visible = false;//hide key buttons that has not been mapped yet
                }

                // Home and End are hidden whatever their mapping; these lines run on each pass of
                // the loop with the same effect.
                btnHome.Visible = false;
                btnEnd.Visible = false;
            }

            // btnNone is not in the table but shares the click handler; btn_Click tells it apart
            // by reference and treats it as "no key".
            this.btnNone.Click += new EventHandler(btn_Click);

            #endregion


            // KeyPreview lets the form see key events before the focused child control, so
            // physical key presses can drive the on-screen buttons.
            this.KeyPreview = true;
            this.KeyDown += new KeyEventHandler(KeyLayoutFormDerived_KeyDown);
            this.KeyUp += new KeyEventHandler(KeyLayoutFormDerived_KeyUp);

            // Called directly to set up the initial mode, colours and OK state, since
            // CheckedChanged fires only when the box changes.
            cbxMultiKeys_CheckedChanged(null, null);

            this.ShowSelectedKeysStrings();
        }

        /// <summary>
        /// Switching mode drops every selection and restores all buttons to enabled and normal
        /// colour before the mode-specific colouring; OK is enabled only for multi-key mode,
        /// because single-key mode closes on the first click. The foreach casts each table key to
        /// Button, so the table may hold only Buttons.
        /// </summary>
        private void cbxMultiKeys_CheckedChanged(object sender, EventArgs e)
        {
            this.ClearPressedKeyButton();
            this.ClearSelectedKeyButton();
            this.btnOK.Enabled = this.MultiKeys;

            //clear button status
            foreach (Button btn in this.btn_key_table.Keys)
            {
                btn.Enabled = true;//enable all buttons
                btn.BackColor = this.keyBtnNormalColor;
            }


            if (this.MultiKeys)
            {
                // For each used short name, the first button mapped to that key adds its label;
                // names that do not parse, and keys with no button, add nothing.
                originalKeyString = string.Empty;

                foreach (string keyStr in usedKeyStrings)
                {
                    if (keyStr != null && keyStr != string.Empty)
                    {
                        KeyboardControler.ReferenceKey rk = KeyboardControler.GetKeyFromShortName(keyStr.Trim());
                        if (rk != null)
                        {
                            foreach (Button btn in this.btn_key_table.Keys)
                            {
                                if (this.btn_key_table[btn] != null && (Keys)this.btn_key_table[btn] == rk.key)
                                {
                                    originalKeyString += GetKeyStr(btn) + "  ";
                                    break;
                                }
                            }
                        }
                    }
                }

            }
            else
            {
                // Every button mapped to a used key is greyed out and disabled, so that key cannot
                // be given to a second control.
                foreach (string keyStr in usedKeyStrings)
                {
                    if (keyStr != null && keyStr != string.Empty)
                    {
                        KeyboardControler.ReferenceKey rk = KeyboardControler.GetKeyFromShortName(keyStr.Trim());
                        if (rk != null)
                        {
                            foreach (Control btn in this.btn_key_table.Keys)
                            {
                                if (this.btn_key_table[btn] != null && (Keys)this.btn_key_table[btn] == rk.key)
                                {
                                    btn.BackColor = System.Drawing.Color.Gray;
                                    btn.Enabled = false;
                                    this.usedButtons.Add(btn);
                                }
                            }
                        }
                    }
                }

                // The target's current key is highlighted after the greying step, so a key that is
                // both in use and current ends up highlighted but still disabled.
                if (this.targetControl != null)
                {
                    KeyboardControler.ReferenceKey rk = KeyboardControler.GetKeyFromShortName(targetControl.Text.Trim());
                    if (rk != null)
                    {
                        foreach (Control btn in this.btn_key_table.Keys)
                        {
                            if (this.btn_key_table[btn] != null && (Keys)this.btn_key_table[btn] == rk.key)
                            {
                                if ((Keys)this.btn_key_table[btn] == rk.key)
                                {
                                    btn.BackColor = this.keyBtnHighlightColor;                                    
                                    if (!usedButtons.Contains(btn))
                                    {
                                        usedButtons.Add(btn);
                                    }
                                }

                            }
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Pressed and selected buttons are alternatives, so adding a pressed button discards any
        /// selection and then refreshes the title.
        /// </summary>
        private void AddPressedKeyButton(Control btn)
        {
            this.pressedKeyBtns.Add(btn);
            this.ClearSelectedKeyButton();
            this.ShowSelectedKeysStrings();
        }
        private void RemovePressedKeyButton(Control btn)
        {
            this.pressedKeyBtns.Remove(btn);
            this.ShowSelectedKeysStrings();
        }
        private void ClearPressedKeyButton()
        {
            this.pressedKeyBtns.Clear();
            this.ShowSelectedKeysStrings();
        }
        /// <summary>
        /// Mirror of AddPressedKeyButton: selecting discards pressed buttons before the title is
        /// refreshed.
        /// </summary>
        private void AddSelectedKeyButton(Control btn)
        {
            this.selectedKeyBtns.Add(btn);
            this.ClearPressedKeyButton();
            this.ShowSelectedKeysStrings();
        }
        private void RemoveSelectedKeyButton(Control btn)
        {
            this.selectedKeyBtns.Remove(btn);
            this.ShowSelectedKeysStrings();
        }
        private void ClearSelectedKeyButton()
        {
            this.selectedKeyBtns.Clear();
            this.ShowSelectedKeysStrings();
        }
        /// <summary>
        /// Keys that OK will submit: the distinct keys of the selected buttons, or of the pressed
        /// ones when nothing is selected. If that gives no keys, it falls back to enabled, visible,
        /// highlighted buttons and collects at most five distinct keys. For example, selecting
        /// btnCtrl then btnA gives [ControlKey, A].
        /// </summary>
        private System.Collections.ArrayList pressedKeys
        {
            get
            {
                System.Collections.ArrayList arKeys = new ArrayList();

                System.Collections.ArrayList lstBtns;

                if (this.selectedKeyBtns.Count > 0)
                {
                    lstBtns = this.selectedKeyBtns;
                }
                else
                {
                    lstBtns = this.pressedKeyBtns;
                }

                foreach (Control ctrl in lstBtns)
                {
                    if (this.btn_key_table[ctrl] != null)
                    {
                        Keys key = (Keys)this.btn_key_table[ctrl];
                        {
                            if (!arKeys.Contains(key))
                            {
                                arKeys.Add(key);
                            }
                        }
                    }
                }

                if (arKeys.Count == 0)
                {
                    foreach (Control ctrl in this.btn_key_table.Keys)
                    {
                        if (ctrl.Enabled && ctrl.Visible && ctrl.BackColor == this.keyBtnHighlightColor)
                        {
                            if (this.btn_key_table[ctrl] != null && arKeys.Count < 5)
                            {
                                Keys key = (Keys)this.btn_key_table[ctrl];
                                {
                                    if (!arKeys.Contains(key))
                                    {
                                        arKeys.Add(key);
                                    }
                                }
                            }
                        }
                    }
                }

                return arKeys;
            }
        }
        /// <summary>
        /// Arrow buttons have empty Text after Load, so they get fixed names; other buttons use
        /// their label, which comes from the key short name.
        /// </summary>
        private string GetKeyStr(Button btn)
        {
            if (btn == this.btnLeftArrow)
            {
                return "Left";
            }
            else if (btn == this.btnRightArrow)
            {
                return "Right";
            }
            else if (btn == this.btnUpArrow)
            {
                return "Up";
            }
            else if (btn == this.btnDownArrow)
            {
                return "Down";
            }
            else
            {
                return btn.Text;
            }
        }
        /// <summary>
        /// Puts both the original keys and the current selection, or the pressed keys when nothing
        /// is selected, into the window title, each label followed by two spaces. The foreach casts
        /// to Button.
        /// </summary>
        private void ShowSelectedKeysStrings()
        {
            System.Collections.ArrayList lstBtns;

            if (this.selectedKeyBtns.Count > 0)
            {
                lstBtns = this.selectedKeyBtns;
            }
            else
            {
                lstBtns = this.pressedKeyBtns;
            }

            string strSelected = string.Empty;
            foreach (Button btn in lstBtns)
            {
                strSelected += GetKeyStr(btn) + "  ";
            }

            this.Text = "Original Keys: ( " + originalKeyString + ")  --  Selected Keys: ( " + strSelected + ")";
        }
        /// <summary>
        /// In multi-key mode a physical key press acts like clicking the first button mapped to
        /// that key code, which toggles its selection; keys with no button are ignored.
        /// </summary>
        private void KeyLayoutFormDerived_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.MultiKeys)
            {
                foreach (Control ctrl in this.btn_key_table.Keys)
                {
                    if (this.btn_key_table[ctrl] != null && (Keys)this.btn_key_table[ctrl] == e.KeyCode)
                    {
                        this.btn_Click(ctrl, null);
                        break;
                    }
                }
            }
            else
            {
                // Toggle capslock state if user presses the CapsLock key
                if ((e.KeyCode == Keys.Capital) && (Control.IsKeyLocked(Keys.Capital)))
                {
                    // Turn CapsLock off by sending two keypress events (one key down and one key up) through the keybd_event() 
                    // operating system routine. This will turn off the capslock state and will allow normal (default) keyup/keydown
                    // event processing to continue...
                    AnimationDesignGraphicWindow.keybd_event(0x14, 0x45, 1, (UIntPtr)0);
                    AnimationDesignGraphicWindow.keybd_event(0x14, 0x45, 0x1 | 0x2, (UIntPtr)0);
                }
            }
        }
        /// <summary>
        /// Runs in both modes, so Caps Lock is switched back off on key up even when the key down
        /// was handled as a selection.
        /// </summary>
        private void KeyLayoutFormDerived_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Capital) && (Control.IsKeyLocked(Keys.Capital)))
            {
                // Turn CapsLock off by sending two keypress events (one key down and one key up) through the keybd_event() 
                // operating system routine. This will turn off the capslock state and will allow normal (default) keyup/keydown
                // event processing to continue...
                AnimationDesignGraphicWindow.keybd_event(0x14, 0x45, 1, (UIntPtr)0);
                AnimationDesignGraphicWindow.keybd_event(0x14, 0x45, 0x1 | 0x2, (UIntPtr)0);
            }
        }
        /// <summary>
        /// In multi-key mode a click toggles the button's highlight and selection, and btnNone
        /// submits an empty combination. In single-key mode a click submits that button's key, or
        /// null for btnNone, right away.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            if (this.MultiKeys)
            {
                if(sender!=this.btnNone)
                {
                    //select
                    if (this.pressedKeyBtns.Count == 0)
                    {
                        // An unmapped button, or one already highlighted, goes to the else branch
                        // and is returned to normal and removed from the selection.
                        if (this.btn_key_table[(Control)sender] != null && ((Control)sender).BackColor != this.keyBtnHighlightColor)
                        {
                            //maximum for transform operation combo keys (ctrl-shift-alt-# is 4)
                            int count = 0;
                            // Highlighted buttons are counted to cap the combination at four. With
                            // Ctrl, Shift, Alt and A highlighted, count is 4 and a fifth click
                            // changes nothing.
                            foreach (Button btn in this.btn_key_table.Keys)
                            {
                                if (btn.BackColor == this.keyBtnHighlightColor)
                                {
                                    count += 1;
                                }
                            }

                            bool blnOk = false;
                            // blnOk is true only for a button in the table; a sender from
                            // elsewhere is left unchanged.
                            foreach (Button btn in this.btn_key_table.Keys)
                            {
                                if (btn == sender)
                                {
                                    blnOk = true;
                                }
                            }

                            if (blnOk && count < 4)
                            {
                                ((Button)sender).BackColor = this.keyBtnHighlightColor;
                                this.AddSelectedKeyButton((Button)sender);
                            }
                        }
                        else
                        {
                            ((Button)sender).BackColor = this.keyBtnNormalColor;
                            this.RemoveSelectedKeyButton((Button)sender);
                        }
                        
                    }
                }
                else
                {
                    // btnNone in multi-key mode submits an empty list, meaning no keys.
                    if (this.setKeyCombo(new ArrayList()))
                    {
                        this.DialogResult = DialogResult.OK; 
                    }
                }
            }
            else
            {
                string strKey = null;
                if (sender != this.btnNone)
                {
                    // GetButtonKey returns null for an unmapped button, in which case strKey stays
                    // null, the same as for btnNone.
                    KeyboardControler.ReferenceKey rk = GetButtonKey((Control)sender);
                    if (rk != null)
                    {
                        strKey = KeyboardControler.GetKeyShortName(rk.key);
                    }
                }

                if (this.setKey != null)//for zoom, pan operation without combokeys
                {
                    if (this.setKey(this.targetControl, strKey))
                    {
                        this.DialogResult = DialogResult.OK;
                    }
                }
                else //for transl, rotate, scale,
                {
                    // The list may hold a single null entry when no key was chosen.
                    ArrayList list = new ArrayList();
                    list.Add(strKey);
                    if (this.setKeyCombo(list))
                    {
                        this.DialogResult = DialogResult.OK;
                    }
                }

            }
        }

        /// <summary>
        /// Rebuilds textBox1 with every tool that uses the hovered key, one line per tool in the
        /// form "*  group &gt; tool    {keys}", with the key short names separated by two spaces
        /// and no separator after the last. Hovering over an unmapped button clears the box.
        /// </summary>
        private void btn_MouseHover(object sender, EventArgs e)
        {
            LanlaNor.KeyboardControler.ReferenceKey key = this.GetButtonKey((Control)sender);
            if (key != this.mouseOverKey)
            {
                if (key == null)
                {
                    this.textBox1.Text = string.Empty;
                }
                else
                {
                    string shortkey = LanlaNor.KeyboardControler.GetKeyShortName(key.key);
                    // The text is rebuilt only when the key value differs from the last hovered
                    // key, so moving within buttons of the same key leaves it as it is.
                    if (this.mouseOverKey == null || (key.key != this.mouseOverKey.key))
                    {
                        ArrayList arTool;
                        ArrayList arKeyCombo;
                        this.GetUsingTools(key.key, out arTool, out arKeyCombo);

                        string strInfo = "  " + shortkey + "  key is being used by the following tools:\r\n\r\n";
                        for (int i = 0; i < arTool.Count; i++)
                        {
                            ITool tool = (ITool)arTool[i];
                            strInfo += "*  " + tool.GetGroupName() + " > " + tool.GetToolName() + "    {";

                            ArrayList keys = (ArrayList)arKeyCombo[i];
                            for (int j = 0; j < keys.Count; j++)
                            {
                                if (j < keys.Count - 1)
                                {
                                    strInfo += (LanlaNor.KeyboardControler.GetKeyShortName((Keys)keys[j])) + "  ";
                                }
                                else
                                {
                                    strInfo += (LanlaNor.KeyboardControler.GetKeyShortName((Keys)keys[j]));
                                }
                            }
                            strInfo += "}\r\n";
                        }
                        this.textBox1.Text = strInfo;
                    }
                }

                this.mouseOverKey = key;
            }

        }
        /// <summary>
        /// Fills two parallel lists: tools[i] is a tool whose hot keys contain the key, and
        /// keyCombos[i] is that tool's full hot-key list, which the hover text relies on by index.
        /// </summary>
        private void GetUsingTools(Keys key, out ArrayList tools, out ArrayList keyCombos)
        {
            keyCombos = new ArrayList();
            tools = new ArrayList();

            foreach (ArrayList arTool in this.arTools)
            {
                foreach (ITool tool in arTool)
                {
                    if (tool.GetHotKeys().Contains(key))
                    {
                        keyCombos.Add(tool.GetHotKeys());
                        tools.Add(tool);
                    }
                }
            }
        }
        /// <summary>
        /// Only multi-key mode has an OK action: the pressedKeys result is turned into short names,
        /// cut to the first four, and given to setKeyCombo. Pressed buttons are cleared whether or
        /// not the callback accepted.
        /// </summary>
        protected override void btnOK_Click(object sender, EventArgs e)
        {
            if (this.MultiKeys)
            {
                ArrayList strKeys = new ArrayList();
                foreach (Keys key in this.pressedKeys)
                {
                    strKeys.Add(LanlaNor.KeyboardControler.GetKeyShortName(key));
                    if (strKeys.Count == 4)
                    {
                        break;
                    }
                }
                if (this.setKeyCombo(strKeys))
                {
                    this.DialogResult = DialogResult.OK;
                }
                this.ClearPressedKeyButton();
            }
        }
        /// <summary>
        /// Closes with OK and leaves setKey and setKeyCombo uncalled; the caller must check
        /// ResetHotKeys to see that a reset was asked for.
        /// </summary>
        protected override void btnResetHotKeys_Click(object sender, EventArgs e)
        {
            this.ResetHotKeys = true;
            this.DialogResult = DialogResult.OK;
        }
        protected override void btnResetMouseButton_Click(object sender, EventArgs e)
        {
            this.ResetMouseButton = true;
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Returns a new ReferenceKey for a mapped button, or null for a null control or an
        /// unmapped button. Any exception is swallowed and shown in a message box only when
        /// debugging is on.
        /// </summary>
        private LanlaNor.KeyboardControler.ReferenceKey GetButtonKey(Control ctrl)
        {
            LanlaNor.KeyboardControler.ReferenceKey key = null;
            if (ctrl != null)
            {
                try
                {
                    if (this.btn_key_table[ctrl] != null)
                    {
                        key = new LanlaNor.KeyboardControler.ReferenceKey((Keys)this.btn_key_table[ctrl]);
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
            return key;
        }
        /// <summary>
        /// Enter and Tab are marked handled before the KeyDown event is raised, so the form's
        /// KeyDown handlers run with Handled already set.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
            {
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
        /// <summary>
        /// With KeyPreview on, marking every key press handled stops typed characters reaching the
        /// focused control.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = true;
            base.OnKeyPress(e);
        }
        /// <summary>
        /// Every key up is marked handled before the KeyUp event is raised; the Caps Lock handler
        /// does not check Handled, so it still runs.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            e.Handled = true;
            base.OnKeyUp(e);
        }
    }
}
