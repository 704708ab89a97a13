using System.ComponentModel;
using System.Windows.Forms;

namespace Qualemex.GUI
{
    /// <summary>
    /// A combo box that completes typed text with the first item starting with it and, with
    /// LimitToList, raises NotInList when it is left holding text that names no item.
    /// </summary>
    public class AutoCompleteComboBox : ComboBox
    {
        public bool LimitToList { get; set; }

        public event CancelEventHandler NotInList;

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // A drop-down list searches its items by itself, and control keys (backspace) only edit.
            if (e.Handled || DropDownStyle == ComboBoxStyle.DropDownList || char.IsControl(e.KeyChar))
                return;

            // The typed key replaces the completed part, which is what is selected.
            var typed = Text.Substring(0, SelectionStart) + e.KeyChar;
            var index = FindString(typed);
            if (index < 0)
                return;

            e.Handled = true;
            SelectedIndex = index;
            Select(typed.Length, Text.Length - typed.Length);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            if (LimitToList && !e.Cancel && FindStringExact(Text) < 0 && NotInList != null)
                NotInList(this, e);
        }
    }
}
