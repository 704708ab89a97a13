/*
 * A text box that captures a key combination as a Hotkey. Entering it turns on edit mode (italic
 * font, I-beam cursor). Key presses then record the key and its modifiers, while the text shows
 * the modifiers held so far. Releasing a key shows the stored hotkey, leaves edit mode and hands
 * focus back to the parent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Qualemex.BOM;

namespace Qualemex.GUI
{
	internal class HotkeyEdit : TextBox
	{
		private bool	editMode;
		/// <summary>
		/// Set when either Windows key goes down; only cleared on the next entry into edit mode.
		/// </summary>
		private bool	winKeyPressed;
		private Hotkey	hotkey = new Hotkey();
		private Hotkey	tempKey;

		public HotkeyEdit() 
		{
			Cursor = Cursors.Hand;
		}

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // A plain Tab is left alone, so tab navigation works without closing the edit.
            if (e.Modifiers == Keys.None && e.KeyCode == Keys.Tab)
                return;
            bindTextToHotkey();
            EditMode = false;
            DeselectAll();
            Parent.Focus();
        }

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Application.DoEvents();
			EditMode = false;
			DeselectAll();
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
            if(e.Modifiers == Keys.None && e.KeyCode == Keys.Tab)
                return;
            // A key pressed with no modifiers is not stored; the text goes back to the current
            // hotkey.
            if (e.Modifiers == Keys.None && !winKeyPressed && e.KeyCode != Keys.LWin && e.KeyCode != Keys.RWin)
            {
                InputSimulator.SimulateKeyUp((VirtualKeyCode)e.KeyCode);
                bindTextToHotkey();
                return;
            }
            Text = extractTempKeyString(e, winKeyPressed);
            SelectAll();
            if (e.KeyCode == Keys.LWin || e.KeyCode == Keys.RWin)
            {
                winKeyPressed = true;
                return;
            }
            // A modifier key pressed alone only updates the displayed text and leaves the stored
            // hotkey unchanged.
            if (e.KeyCode == Keys.ControlKey
                || e.KeyCode == Keys.ShiftKey
                || e.KeyCode == Keys.Menu
                || e.KeyCode == Keys.LWin
                || e.KeyCode == Keys.RWin)
            {
                return;
            }
            hotkey.Key = e.KeyCode;
            hotkey.Modifiers = e.Modifiers;
            // Either Windows key is stored as LWin.
            if (winKeyPressed)
                hotkey.Modifiers |= Keys.LWin;
		}


        private String extractTempKeyString(KeyEventArgs e, bool winKey)
        {
            Keys keys = e.Modifiers;
            if (e.KeyCode == Keys.LWin || e.KeyCode == Keys.RWin || winKey)
                keys |= Keys.LWin;
            return Hotkey.ParseModifiersToString(keys);
        }

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
            SelectAll(); 
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			EditMode = true;
			SelectAll();
		}

		public Hotkey Hotkey
		{
			get
			{
				return hotkey;
			}
			set
			{
				// Builds a new Hotkey from the value's key and modifiers and refreshes the text.
				hotkey = new Hotkey(value.Key, value.Modifiers);
				bindTextToHotkey();
			}
		}

        private void bindTextToHotkey()
        {
            Text = Hotkey.ToString();
        }

		public bool EditMode
		{
			get
			{
				return editMode;
			}
			set
			{
				// Without this guard, repeated calls would make another italic font, or dispose a
				// font again.
				if(editMode == value)
					return;
				editMode = value;
				if(editMode)
				{
					Font font = new Font(Font, FontStyle.Italic);
					Font = font;
					Cursor = Cursors.IBeam;
					winKeyPressed = false;
				}
				else
				{
					// Back to the font the box had before editing; the italic one is released.
					Font font = Font;
					Font = null;
					font.Dispose();
					Cursor = Cursors.Hand;
				}
			}
		}
	}
}
