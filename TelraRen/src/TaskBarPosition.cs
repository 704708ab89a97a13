/*
 * Asks the Windows shell through SHAppBarMessage which screen edge the taskbar sits on, how thick
 * it is and whether it hides itself. The nested enums and structs mirror the shell's appbar
 * messages, edges, states and data block, so their numbers and layout must stay as they are.
 * GetTaskBarInfo makes two calls, one for position and one for state, and maps the answers onto
 * its own TaskBarEdge values.
 */
using System;
using System.Runtime.InteropServices;


namespace TelraRen
{
    class TaskBarPosition
    {
        /// <summary>
        /// Numbered differently from ABEdge, so the switch below translates values instead of
        /// casting.
        /// </summary>
        public enum TaskBarEdge
        {
            Bottom = 0,
            Top = 1,

            Left = 2,
            Right = 3
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        public enum ABMsg : int
        {
            ABM_NEW = 0,
            ABM_REMOVE,
            ABM_QUERYPOS,
            ABM_SETPOS,
            ABM_GETSTATE,
            ABM_GETTASKBARPOS,
            ABM_ACTIVATE,
            ABM_GETAUTOHIDEBAR,
            ABM_SETAUTOHIDEBAR,
            ABM_WINDOWPOSCHANGED,
            ABM_SETSTATE
        }

        public enum ABEdge : int
        {
            ABE_LEFT = 0,
            ABE_TOP,
            ABE_RIGHT,
            ABE_BOTTOM
        }

        public enum ABState : int
        {
            ABS_MANUAL = 0,
            ABS_AUTOHIDE,
            ABS_ALWAYSONTOP,
            ABS_AUTOHIDEANDONTOP,
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct APPBARDATA
        {
            public int cbSize;
            public IntPtr hWnd;
            public int uCallbackMessage;
            public int uEdge;
            public RECT rc;
            public IntPtr lParam; // message specific
        }

        [DllImport("SHELL32", CallingConvention = CallingConvention.StdCall)]
        static extern uint SHAppBarMessage(int dwMessage, ref APPBARDATA pData);

        public void GetTaskBarInfo(out TaskBarEdge taskBarEdge, out int height, out bool autoHide)
        {
            APPBARDATA data = new APPBARDATA();
            // The shell reads cbSize to learn the block's size, so it is set before each call.
            data.cbSize = Marshal.SizeOf(data);
            height = 0;
            taskBarEdge = TaskBarEdge.Bottom;

            autoHide = false;

            SHAppBarMessage((int)ABMsg.ABM_GETTASKBARPOS, ref data);
            // An edge the switch does not list leaves the defaults Bottom and 0.
            switch (data.uEdge)
            {
                case (int)ABEdge.ABE_BOTTOM:
                    taskBarEdge = TaskBarEdge.Bottom;
                    // The thickness comes from the rectangle: a bottom bar from top 1040 to bottom
                    // 1080 gives 40.
                    height = data.rc.bottom - data.rc.top;
                    break;
                case (int)ABEdge.ABE_TOP:
                    taskBarEdge = TaskBarEdge.Top;
                    // The bottom coordinate is used directly, which equals the thickness when the
                    // bar's top is 0.
                    height = data.rc.bottom;
                    break;
                case (int)ABEdge.ABE_LEFT:
                    taskBarEdge = TaskBarEdge.Left;
                    height = data.rc.right - data.rc.left;
                    break;
                case (int)ABEdge.ABE_RIGHT:
                    taskBarEdge = TaskBarEdge.Right;
                    height = data.rc.right - data.rc.left;
                    break;
            }

            // A fresh block keeps results of the position query out of the state query.
            data = new APPBARDATA();
            data.cbSize = Marshal.SizeOf(data);
            uint ret = SHAppBarMessage((int)ABMsg.ABM_GETSTATE, ref data);
            // The state is the call's return value rather than a field of the block; any value
            // other than these four leaves autoHide false.
            switch (ret)
            {
                case (int)ABState.ABS_ALWAYSONTOP:
                    autoHide = false;
                    break;
                case (int)ABState.ABS_AUTOHIDE:
                    autoHide = true;
                    break;
                case (int)ABState.ABS_AUTOHIDEANDONTOP:
                    autoHide = true;
                    break;
                case (int)ABState.ABS_MANUAL:
                    autoHide = false;
                    break;
            }
        }
    }
}
