using System;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;

namespace TelraRen
{
    /// <summary>
    /// The Windows calls the program makes, and what it asks of the machine's network.
    /// </summary>
    public static class WinApiManager
    {
        /// <summary>
        /// SetLastError lets callers read the failure code with Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// The StringBuilder's capacity must be at least the count passed, or the call can write
        /// past it.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern uint GetWindowModuleFileName(IntPtr hwnd, StringBuilder lpszFileName, uint cchFileNameMax);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        /// <summary>
        /// True while a network interface other than loopback is up.
        /// </summary>
        public static bool IsConnectedToInternet()
        {
            // This only checks interface status, not whether any host is reachable. With no
            // interfaces it returns false.
            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (networkInterface.OperationalStatus == OperationalStatus.Up
                    && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    return true;
                }
            }
            return false;
        }

        public static string extractOsVersion()
        {
            // Gives all four parts: major, minor, build and revision.
            return Environment.OSVersion.Version.ToString();
        }
    }
}
