/*
 * Models a keyboard shortcut as one key plus a set of modifier flags, with value equality and a
 * readable label. Equals and GetHashCode both use the two fields, so equal hotkeys hash alike, and
 * ToString puts the modifier prefix from ParseModifiersToString before the key name.
 */
using System;
using System.Windows.Forms;

namespace Qualemex.BOM
{
    public class Hotkey
    {
        public Hotkey()
        {
        }

        public Hotkey(Keys key, Keys modifiers)
        {
            this.key = key;
            this.modifiers = modifiers;
        }

        Keys key;
        public Keys Key
        {
            get { return key; }
            set { key = value; }
        }

        Keys modifiers;
        public Keys Modifiers
        {
            get { return modifiers; }
            set { modifiers = value; }
        }

        public override string ToString()
        {
            return ParseModifiersToString(Modifiers) + Key.ToString();
        }

        public override bool Equals(object other)
        {
            if (!(other is Hotkey))
                return false;
            return key.Equals(((Hotkey)other).key) &&
                modifiers.Equals(((Hotkey)other).modifiers);
        }

        /// <summary>
        /// The product is zero whenever either hash is zero, so, for example, every hotkey with no
        /// modifiers hashes to 127.
        /// </summary>
        public override int GetHashCode()
        {
            return 127 + key.GetHashCode() * modifiers.GetHashCode();
        }

        /// <summary>
        /// Checks the flags in a fixed order (Ctrl, Shift, Alt, Win), each ending in " + ", so
        /// Control|Shift gives "Ctrl + Shift + ", and ToString with key A gives "Ctrl + Shift + A";
        /// no flags yield an empty string.
        /// </summary>
        public static string ParseModifiersToString(Keys modifiers)
        {
            string tempString = "";
            if ((modifiers & Keys.Control) == Keys.Control)
                tempString += "Ctrl + ";
            if ((modifiers & Keys.Shift) == Keys.Shift)
                tempString += "Shift + ";
            if ((modifiers & Keys.Alt) == Keys.Alt)
                tempString += "Alt + ";
            if ((modifiers & Keys.LWin) == Keys.LWin || (modifiers & Keys.RWin) == Keys.RWin)
                tempString += "Win + ";
            return tempString;
        }
    }
}
