// Stand-in for SlimDX.DirectInput: devices accept Acquire/Poll and report that no key or button is down.
using System;
using System.Collections.Generic;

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
        private static readonly IList<Key> none = new Key[0];
        public IList<Key> PressedKeys { get { return none; } }
        public IList<Key> ReleasedKeys { get { return (Key[])Enum.GetValues(typeof(Key)); } }
        public bool IsPressed(Key key) { return false; }
        public bool IsReleased(Key key) { return true; }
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
        public Result Acquire() { this.Acquired = true; return new Result(0); }
        public Result Unacquire() { this.Acquired = false; return new Result(0); }
        public Result Poll() { return new Result(0); }
        public Result SetCooperativeLevel(IntPtr handle, CooperativeLevel flags) { return new Result(0); }
        public Result SetCooperativeLevel(System.Windows.Forms.Control control, CooperativeLevel flags) { return new Result(0); }
        public void Dispose() { this.Disposed = true; }
    }

    public class Keyboard : Device
    {
        public Keyboard(DirectInput directInput) { }
        public KeyboardState GetCurrentState() { return new KeyboardState(); }
    }

    public class Mouse : Device
    {
        public Mouse(DirectInput directInput) { }
        public MouseState GetCurrentState() { return new MouseState(); }
    }
}
