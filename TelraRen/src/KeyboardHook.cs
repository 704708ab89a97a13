using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace TelraRen
{
    /// <summary>
    /// A global hotkey. Once registered (on a window of its own), it raises KeyPressed whenever its
    /// key combination is pressed, whichever program has the focus. Two hooks are equal when their
    /// modifiers and key are.
    /// </summary>
    public class KeyboardHook
    {
        private const int WM_HOTKEY = 0x0312;
        private const uint MOD_ALT = 0x1;
        private const uint MOD_CONTROL = 0x2;
        private const uint MOD_SHIFT = 0x4;
        private const uint MOD_WIN = 0x8;

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        private static int lastId;
        private readonly int id = Interlocked.Increment(ref lastId);
        // The window that receives WM_HOTKEY, made at the first registration and kept for the hook's
        // life (destroying a NativeWindow's handle fails under Mono).
        private HookWindow window;
        private bool registered;

        public KeyboardHook(Keys modifiers, Keys key)
        {
            Modifiers = modifiers;
            Key = key;
        }

        public Keys Modifiers { get; }

        public Keys Key { get; }

        public event EventHandler<KeyPressedEventArgs> KeyPressed;

        public void Register()
        {
            if (registered)
                return;
            if (window == null)
                window = new HookWindow(this);
            registered = true;
            if (!RegisterHotKey(window.Handle, id, ToNativeModifiers(Modifiers), (uint)(Key & Keys.KeyCode)))
            {
                Logger.Log(string.Format("Cannot register the hotkey {0} + {1}: it is taken.", Modifiers, Key), LogLevel.WARNING);
            }
        }

        private void Unregister()
        {
            if (!registered)
                return;
            UnregisterHotKey(window.Handle, id);
            registered = false;
        }

        /// <summary>
        /// Makes next take this hook's place: it gets the KeyPressed handlers and, if this hook is
        /// registered, the registration, so the handlers keep hearing the new keys.
        /// </summary>
        internal void HandOverTo(KeyboardHook next)
        {
            next.KeyPressed = KeyPressed;
            KeyPressed = null;
            if (registered)
            {
                Unregister();
                next.Register();
            }
        }

        /// <summary>
        /// Win is held in modifiers as LWin or RWin, as Qualemex.BOM.Hotkey does.
        /// </summary>
        private static uint ToNativeModifiers(Keys modifiers)
        {
            uint native = 0;
            if ((modifiers & Keys.Alt) == Keys.Alt)
                native |= MOD_ALT;
            if ((modifiers & Keys.Control) == Keys.Control)
                native |= MOD_CONTROL;
            if ((modifiers & Keys.Shift) == Keys.Shift)
                native |= MOD_SHIFT;
            if ((modifiers & Keys.LWin) == Keys.LWin || (modifiers & Keys.RWin) == Keys.RWin)
                native |= MOD_WIN;
            return native;
        }

        public override bool Equals(object obj)
        {
            KeyboardHook other = obj as KeyboardHook;
            return other != null && other.Modifiers == Modifiers && other.Key == Key;
        }

        public override int GetHashCode()
        {
            return (int)Modifiers ^ (int)Key;
        }

        private class HookWindow : NativeWindow
        {
            private readonly KeyboardHook hook;

            public HookWindow(KeyboardHook hook)
            {
                this.hook = hook;
                // Mono needs a caption to create the window.
                CreateHandle(new CreateParams { Caption = "" });
            }

            protected override void WndProc(ref Message m)
            {
                if (m.Msg == WM_HOTKEY && hook.KeyPressed != null)
                {
                    hook.KeyPressed(hook, new KeyPressedEventArgs(hook.Modifiers, hook.Key));
                }
                base.WndProc(ref m);
            }
        }
    }

    public class KeyPressedEventArgs : EventArgs
    {
        public KeyPressedEventArgs(Keys modifiers, Keys key)
        {
            Modifiers = modifiers;
            Key = key;
        }

        public Keys Modifiers { get; }

        public Keys Key { get; }
    }
}
