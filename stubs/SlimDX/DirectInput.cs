// Stand-in for SlimDX.DirectInput: devices accept Acquire/Poll; the keyboard reports the keys held on the window it is
// bound to by SetCooperativeLevel (learnt from that window's KeyDown/KeyUp, forgotten when the form is deactivated), the
// mouse no button down.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SlimDX.DirectInput
{
    public enum Key
    {
        D0 = 0, D1, D2, D3, D4, D5, D6, D7, D8, D9, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Escape, Space, Return, Backspace, Tab, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        UpArrow, DownArrow, LeftArrow, RightArrow, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Unknown
    }

    [Flags]
    public enum CooperativeLevel { Exclusive = 1, Nonexclusive = 2, Foreground = 4, Background = 8, NoWinKey = 16 }

    public class DirectInput : IDisposable
    {
        public void Dispose() { }
    }

    public class KeyboardState
    {
        private readonly List<Key> pressed;
        public KeyboardState() : this(new Key[0]) { }
        internal KeyboardState(IEnumerable<Key> pressed) { this.pressed = new List<Key>(pressed); }
        public IList<Key> PressedKeys { get { return this.pressed.AsReadOnly(); } }
        public IList<Key> ReleasedKeys { get { return Array.FindAll((Key[])Enum.GetValues(typeof(Key)), k => !this.pressed.Contains(k)); } }
        public bool IsPressed(Key key) { return this.pressed.Contains(key); }
        public bool IsReleased(Key key) { return !this.pressed.Contains(key); }
    }

    public class MouseState
    {
        public int X { get; private set; }
        public int Y { get; private set; }
        public int Z { get; private set; }
        public bool[] GetButtons() { return new bool[8]; }
        public bool IsPressed(int button) { return false; }
        public bool IsReleased(int button) { return true; }
    }

    public class Device : IDisposable
    {
        public bool Acquired { get; private set; }
        public bool Disposed { get; private set; }
        /// <summary>
        /// Always marks the device acquired and returns code 0. Real DirectInput can refuse, for
        /// example for a foreground device whose window is not active.
        /// </summary>
        public Result Acquire() { this.Acquired = true; return new Result(0); }
        public Result Unacquire() { this.Acquired = false; return new Result(0); }
        public Result Poll() { return new Result(0); }
        public Result SetCooperativeLevel(IntPtr handle, CooperativeLevel flags) { return this.SetCooperativeLevel(Control.FromHandle(handle), flags); }
        /// <summary>
        /// The flags go unchecked here, while DirectInput rejects mixes such as Exclusive with
        /// Nonexclusive. A handle that is no WinForms control binds nothing but still returns 0.
        /// </summary>
        public Result SetCooperativeLevel(Control control, CooperativeLevel flags)
        {
            if (control != null)
            {
                this.Bind(control);
            }
            return new Result(0);
        }
        /// <summary>Listens to the window the device reads; the mouse reads nothing of it.</summary>
        protected virtual void Bind(Control control) { }
        public void Dispose() { this.Disposed = true; }
    }

    public class Keyboard : Device
    {
        private readonly List<Key> held = new List<Key>();
        public Keyboard(DirectInput directInput) { }
        /// <summary>The keys held on the bound window; an unacquired keyboard reads none.</summary>
        public KeyboardState GetCurrentState() { return this.Acquired ? new KeyboardState(this.held) : new KeyboardState(); }

        protected override void Bind(Control control)
        {
            control.KeyDown += (s, e) => { Key key = ToKey(e.KeyCode); if (key != Key.Unknown && !this.held.Contains(key)) this.held.Add(key); };
            control.KeyUp += (s, e) => this.held.Remove(ToKey(e.KeyCode));
            // A key let go while another window has the focus sends no KeyUp here.
            Form form = control as Form;
            if (form != null)
            {
                form.Deactivate += (s, e) => this.held.Clear();
            }
        }

        private static Key ToKey(Keys keyCode)
        {
            switch (keyCode)
            {
                case Keys.Back: return Key.Backspace;
                // WinForms reports either Shift key as ShiftKey, so right Shift reads as LeftShift
                // here, where DirectInput reports RightShift; Control and Alt likewise.
                case Keys.ShiftKey: case Keys.LShiftKey: return Key.LeftShift;
                case Keys.RShiftKey: return Key.RightShift;
                case Keys.ControlKey: case Keys.LControlKey: return Key.LeftControl;
                case Keys.RControlKey: return Key.RightControl;
                case Keys.Menu: case Keys.LMenu: return Key.LeftAlt;
                case Keys.RMenu: return Key.RightAlt;
                case Keys.Up: return Key.UpArrow;
                case Keys.Down: return Key.DownArrow;
                case Keys.Left: return Key.LeftArrow;
                case Keys.Right: return Key.RightArrow;
            }
            // Letters, digits (D0-D9), F1-F12, Space, Escape, Return and Tab share their names.
            string name = keyCode == Keys.Return ? "Return" : keyCode.ToString();
            return Enum.IsDefined(typeof(Key), name) ? (Key)Enum.Parse(typeof(Key), name) : Key.Unknown;
        }
    }

    public class Mouse : Device
    {
        public Mouse(DirectInput directInput) { }
        /// <summary>
        /// X, Y and Z stay 0, where DirectInput reports each axis's movement.
        /// </summary>
        public MouseState GetCurrentState() { return new MouseState(); }
    }
}
