using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;

namespace LanlaNor
{
    /// <summary>
    /// Tracks which keys are held on a form and forwards key events to the form's handlers.
    /// Also keeps the global tables of hotkey-capable keys and their short display names.
    /// </summary>
    public class KeyboardControler
    {
        public delegate void OnFormKeyDown(object sender, KeyEventArgs e);
        public delegate void BeforeFormKeyUp();
        public delegate void OnFormKeyUp(object sender, KeyEventArgs e);
        public delegate void OnFormKeyPressed(object sender, KeyEventArgs e);

        /// <summary>A key wrapped in an object, so it can be passed around and be null.</summary>
        public class ReferenceKey
        {
            public Keys key;

            public ReferenceKey(Keys key)
            {
                this.key = key;
            }
        }

        #region key tables

        /// <summary>The keys that can be bound as hotkeys.</summary>
        public static ArrayList ValidKeys = CreateValidKeys();

        /// <summary>Short display name of every valid key (key: Keys, value: string).</summary>
        public static Hashtable Key_ShortName_table = CreateDefaultShortNameTable();

        /// <summary>The key that, held alone while a tool is clicked, links the tool to a shortcut.</summary>
        public static ReferenceKey EndKey = new ReferenceKey(Keys.End);

        private static ArrayList CreateValidKeys()
        {
            ArrayList keys = new ArrayList();
            for (Keys k = Keys.A; k <= Keys.Z; k++)
                keys.Add(k);
            for (Keys k = Keys.D0; k <= Keys.D9; k++)
                keys.Add(k);
            for (Keys k = Keys.F1; k <= Keys.F12; k++)
                keys.Add(k);
            for (Keys k = Keys.NumPad0; k <= Keys.NumPad9; k++)
                keys.Add(k);
            keys.AddRange(new Keys[] {
                Keys.ShiftKey, Keys.ControlKey, Keys.Menu, Keys.Space, Keys.Tab, Keys.Capital, Keys.Escape, Keys.Back, Keys.Return,
                Keys.Insert, Keys.Delete, Keys.Home, Keys.End, Keys.PageUp, Keys.PageDown,
                Keys.Up, Keys.Down, Keys.Left, Keys.Right,
                Keys.Oemtilde, Keys.OemMinus, Keys.Oemplus, Keys.OemOpenBrackets, Keys.OemCloseBrackets, Keys.OemPipe,
                Keys.OemSemicolon, Keys.OemQuotes, Keys.Oemcomma, Keys.OemPeriod, Keys.OemQuestion,
                Keys.Add, Keys.Subtract, Keys.Multiply, Keys.Divide, Keys.Decimal });
            return keys;
        }

        private static string DefaultShortName(Keys key)
        {
            if (key >= Keys.D0 && key <= Keys.D9)
                return ((int)(key - Keys.D0)).ToString();
            if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
                return "Num" + (int)(key - Keys.NumPad0);
            switch (key)
            {
                case Keys.ShiftKey: return "Shift";
                case Keys.ControlKey: return "Ctrl";
                case Keys.Menu: return "Alt";
                case Keys.Capital: return "Caps";
                case Keys.Escape: return "Esc";
                case Keys.Back: return "BkSp";
                case Keys.Return: return "Enter";
                case Keys.Insert: return "Ins";
                case Keys.Delete: return "Del";
                case Keys.PageUp: return "PgUp";
                case Keys.PageDown: return "PgDn";
                case Keys.Oemtilde: return "`";
                case Keys.OemMinus: return "-";
                case Keys.Oemplus: return "=";
                case Keys.OemOpenBrackets: return "[";
                case Keys.OemCloseBrackets: return "]";
                case Keys.OemPipe: return "\\";
                case Keys.OemSemicolon: return ";";
                case Keys.OemQuotes: return "'";
                case Keys.Oemcomma: return ",";
                case Keys.OemPeriod: return ".";
                case Keys.OemQuestion: return "/";
                case Keys.Add: return "Num+";
                case Keys.Subtract: return "Num-";
                case Keys.Multiply: return "Num*";
                case Keys.Divide: return "Num/";
                case Keys.Decimal: return "Num.";
            }
            return key.ToString();
        }

        private static Hashtable CreateDefaultShortNameTable()
        {
            Hashtable table = new Hashtable();
            foreach (Keys key in ValidKeys)
                table[key] = DefaultShortName(key);
            return table;
        }

        /// <summary>The short display name of a key.</summary>
        public static string GetKeyShortName(Keys key)
        {
            string name = Key_ShortName_table[key] as string;
            return name ?? DefaultShortName(key);
        }

        /// <summary>The key with the given short name (case ignored), or null.</summary>
        public static ReferenceKey GetKeyFromShortName(string shortName)
        {
            if (shortName == null)
                return null;
            shortName = shortName.Trim();
            foreach (DictionaryEntry entry in Key_ShortName_table)
            {
                if (string.Compare((string)entry.Value, shortName, true) == 0)
                    return new ReferenceKey((Keys)entry.Key);
            }
            return null;
        }

        public static void SetKeyShortName(Keys key, string shortName)
        {
            if (shortName == null)
                Key_ShortName_table[key] = DefaultShortName(key);
            else
                Key_ShortName_table[key] = shortName;
        }

        /// <summary>Takes over the names of a custom table; keys it does not name keep their names.</summary>
        public static void SetCustomKeyShortNameTable(Hashtable table)
        {
            if (table == null)
                return;
            Hashtable merged = (Hashtable)Key_ShortName_table.Clone();
            foreach (DictionaryEntry entry in table)
            {
                if (entry.Key is Keys && entry.Value is string)
                    merged[entry.Key] = entry.Value;
            }
            Key_ShortName_table = merged;
        }

        /// <summary>Restores the default short names of all keys.</summary>
        public static void ResetKeyShortNameTable()
        {
            Key_ShortName_table = CreateDefaultShortNameTable();
        }

        public static bool IsKeyValid(Keys key)
        {
            return ValidKeys.Contains(key);
        }

        public static bool IsEndKey(Keys key)
        {
            return EndKey != null && EndKey.key == key;
        }

        public static bool IsMinusKey(Keys key)
        {
            return key == Keys.OemMinus || key == Keys.Subtract;
        }

        public static bool IsPlusKey(Keys key)
        {
            return key == Keys.Oemplus || key == Keys.Add;
        }

        #endregion key tables

        #region key state of a form

        private readonly Form form;
        private readonly OnFormKeyDown onFormKeyDown;
        private readonly BeforeFormKeyUp beforeFormKeyUp;
        private readonly OnFormKeyUp onFormKeyUp;
        private readonly OnFormKeyPressed onFormKeyPressed;

        /// <summary>The held keys (key: Keys, value: the key).</summary>
        public Hashtable pressedDownKeys = new Hashtable();
        /// <summary>The held keys in the order they went down.</summary>
        public ArrayList arPressedDownKeys = new ArrayList();
        /// <summary>The keys that were held when the key state was last cleared.</summary>
        public ArrayList pressedDownKeysBeforeKeyStateClearing = new ArrayList();

        public KeyboardControler(Form form, OnFormKeyDown onFormKeyDown, BeforeFormKeyUp beforeFormKeyUp,
            OnFormKeyUp onFormKeyUp, OnFormKeyPressed onFormKeyPressed)
        {
            this.form = form;
            this.onFormKeyDown = onFormKeyDown;
            this.beforeFormKeyUp = beforeFormKeyUp;
            this.onFormKeyUp = onFormKeyUp;
            this.onFormKeyPressed = onFormKeyPressed;
            if (form != null)
            {
                form.KeyPreview = true;
                form.KeyDown += new KeyEventHandler(this.Form_KeyDown);
                form.KeyUp += new KeyEventHandler(this.Form_KeyUp);
                form.Deactivate += new EventHandler(this.Form_Deactivate);
            }
        }

        private static Keys KeyOf(KeyEventArgs e)
        {
            return e.KeyCode;
        }

        private bool KeyDownCore(Keys key)
        {
            if (pressedDownKeys.ContainsKey(key))
                return false;
            pressedDownKeys[key] = key;
            arPressedDownKeys.Add(key);
            return true;
        }

        private void KeyUpCore(Keys key)
        {
            pressedDownKeys.Remove(key);
            arPressedDownKeys.Remove(key);
        }

        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            Keys key = KeyOf(e);
            // The first down of a key is a key-down; auto-repeats while held are key presses.
            if (KeyDownCore(key))
            {
                if (onFormKeyDown != null)
                    onFormKeyDown(sender, e);
            }
            else if (onFormKeyPressed != null)
            {
                onFormKeyPressed(sender, e);
            }
        }

        private void Form_KeyUp(object sender, KeyEventArgs e)
        {
            if (beforeFormKeyUp != null)
                beforeFormKeyUp();
            KeyUpCore(KeyOf(e));
            if (onFormKeyUp != null)
                onFormKeyUp(sender, e);
        }

        private void Form_Deactivate(object sender, EventArgs e)
        {
            // Keys released while another window has focus never reach this form.
            ClearKeysStatus();
        }

        /// <summary>Records a key that went down while key capture was disabled.</summary>
        public void OnDisableKeyCapturedDown(Keys key)
        {
            KeyDownCore(key);
        }

        /// <summary>Records a key that went up while key capture was disabled.</summary>
        public void OnDisableKeyCapturedUp(Keys key)
        {
            KeyUpCore(key);
        }

        /// <summary>Forgets all held keys, keeping them in pressedDownKeysBeforeKeyStateClearing.</summary>
        public void ClearKeysStatus()
        {
            if (arPressedDownKeys.Count > 0)
            {
                pressedDownKeysBeforeKeyStateClearing.Clear();
                pressedDownKeysBeforeKeyStateClearing.AddRange(arPressedDownKeys);
            }
            pressedDownKeys.Clear();
            arPressedDownKeys.Clear();
        }

        /// <summary>The short names of the held keys in press order, joined with " + ".</summary>
        public string GetPressedKeyInfoString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Keys key in arPressedDownKeys)
            {
                if (sb.Length > 0)
                    sb.Append(" + ");
                sb.Append(GetKeyShortName(key));
            }
            return sb.ToString();
        }

        public bool IsKeyDown(Keys key)
        {
            return pressedDownKeys.ContainsKey(key);
        }

        public bool Key_W_Down { get { return IsKeyDown(Keys.W); } }
        public bool Key_E_Down { get { return IsKeyDown(Keys.E); } }
        public bool Key_R_Down { get { return IsKeyDown(Keys.R); } }
        public bool Key_Home_Down { get { return IsKeyDown(Keys.Home); } }

        #endregion key state of a form
    }
}
