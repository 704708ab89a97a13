using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Qualemex
{
    /// <summary>
    /// Sequential layout keeps the declared field order for native marshaling.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct HARDWAREINPUT
    {
        public UInt32 Msg;
        public UInt16 ParamL;
        public UInt16 ParamH;
    }
}
