using System;
using System.Runtime.InteropServices;

namespace Qualemex
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct KEYBDINPUT
    {
        public UInt16 Vk;
        public UInt16 Scan;
        public UInt32 Flags;
        public UInt32 Time;
        /// <summary>
        /// IntPtr keeps this pointer-sized in both 32-bit and 64-bit processes.
        /// </summary>
        public IntPtr ExtraInfo;
    }
}
