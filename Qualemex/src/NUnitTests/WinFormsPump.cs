using System;
using System.Threading;
using System.Windows.Forms;

namespace NUnitTests
{
    /// <summary>
    /// Runs the test thread's message loop until a condition holds or the time is up.
    /// </summary>
    internal static class WinFormsPump
    {
        public static bool Until(Func<bool> condition, int seconds)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(50))
            {
                Application.DoEvents();
                if (condition())
                    return true;
            }
            return false;
        }
    }
}
