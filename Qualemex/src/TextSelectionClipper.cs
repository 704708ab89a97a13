using System.Text;
using System.Threading;
using System.Windows.Forms;
using TelraRen;

namespace Qualemex
{
    /// <summary>
    /// Reads the selected text and the title of the window in the foreground.
    /// </summary>
    internal static class TextSelectionClipper
    {
        /// <summary>
        /// Copies the selection with Ctrl+C and reads it from the clipboard, RTF before plain text.
        /// Returns null when the keys could not be sent or nothing was copied within a second. The
        /// clipboard gets back what it held before.
        /// </summary>
        public static string getSelectionOfActiveWindow()
        {
            var held = Clipboard.GetDataObject();
            var backup = new DataObject();
            foreach (var format in held.GetFormats(false))
                backup.SetData(format, held.GetData(format, false));

            Clipboard.Clear();
            try
            {
                // The hotkey's Shift and Alt may still be down, which would turn Ctrl+C into
                // another shortcut.
                InputSimulator.SimulateKeyUp(VirtualKeyCode.SHIFT);
                InputSimulator.SimulateKeyUp(VirtualKeyCode.MENU);
                if (InputSimulator.SimulateModifiedKeyStroke(VirtualKeyCode.CONTROL, VirtualKeyCode.VK_C) == 0)
                    return null;

                // The other program copies once it has handled the keys.
                for (var i = 0; i < 20 && !Clipboard.ContainsText(); i++)
                {
                    Thread.Sleep(50);
                    Application.DoEvents();
                }
                if (Clipboard.ContainsData(DataFormats.Rtf))
                    return (string)Clipboard.GetData(DataFormats.Rtf);
                return Clipboard.ContainsText() ? Clipboard.GetText() : null;
            }
            finally
            {
                Clipboard.SetDataObject(backup, true);
            }
        }

        public static string getTitleOfActiveWindow()
        {
            var title = new StringBuilder(256);
            WinApiManager.GetWindowText(WinApiManager.GetForegroundWindow(), title, title.Capacity);
            return title.ToString();
        }
    }
}
