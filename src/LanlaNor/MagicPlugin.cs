/*
 * Sequential structs mirroring native rectangle and window-message records, for passing to or from
 * unmanaged calls.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace LanlaNor
{
  using NativeInt = System.IntPtr;

  [StructLayout(LayoutKind.Sequential)]
  internal struct NativeRectangle
  {
    public int left;
    public int top;
    public int right;
    public int bottom;
  }

  [StructLayout(LayoutKind.Sequential)]
  internal struct NativeMessage
  {
    public NativeInt hWnd;
    public uint msg;
    /// <summary>
    /// IntPtr-sized, so these parameters follow the platform's pointer width.
    /// </summary>
    public NativeInt wParam;
    public NativeInt lParam;
    public uint time;
    public Point p;
  }
}
