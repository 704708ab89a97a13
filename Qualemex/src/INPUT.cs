using System;
using System.Runtime.InteropServices;

namespace Qualemex
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct INPUT
    {
        public UInt32 Type;
        /// <summary>
        /// Data is a union, and Type decides which member native code reads.
        /// </summary>
        public MOUSEKEYBDHARDWAREINPUT Data;
    }
}
