using System;
using System.Runtime.InteropServices;

namespace Qualemex
{
    /// <summary>
    /// Field order and widths must stay as declared because marshaling relies on them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct MOUSEINPUT
    {
        public Int32 X;
        public Int32 Y;
        public UInt32 MouseData;
        public UInt32 Flags;
        public UInt32 Time;
        public IntPtr ExtraInfo;
    }
}
