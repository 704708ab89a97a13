using System;
using System.Windows.Forms;
using Qualemex.BOM;
using Qualemex.GUI;
using TelraRen;
using TelraRen.Lang;

namespace Qualemex
{
    /// <summary>
    /// Edits the account, start with Windows, the update check, the language and the hotkeys.
    /// Save stores them and closes with DialogResult.OK; Cancel closes with DialogResult.Cancel.
    /// </summary>
    public class PreferencesForm : Form
    {
        // Given when the form is opened from the tray menu, whose texts follow a language change.
        private Clipper clipper;

        /// <summary>
        /// Kept out of the task bar, with no clipper whose menu texts would need updating.
        /// </summary>
        public PreferencesForm()
            : this(false)
        {
        }

        /// <param name="showInTaskbar">True where no tray menu leads to the form, so that it can be
        /// found on the task bar.</param>
        public PreferencesForm(bool showInTaskbar)
        {
            InitializeComponent();
            ShowInTaskbar = showInTaskbar;

            // Fields are filled after the reload so that they show the stored values.
            Preferences.Refresh(false);
            tbUserNameOrEmail.Text = Preferences.UserNameOrEmail;
            tbPassword.Text = Preferences.UserPassword;
            cbStartWithWindows.Checked = Preferences.StartWithWindows;
            cbCheckForUpdates.Checked = Preferences.CheckForUpdates;

            Language[] languages = LocalizationEngine.GetLanguagesAvailable();
            cbLanguage.Items.AddRange(languages);
            // A stored language that is not offered (any more) gives way to the first one.
            cbLanguage.SelectedIndex = Math.Max(0, Array.FindIndex(languages, l => l.Code == Preferences.chosenLanguage));

            hkComposeItem.Hotkey = ToHotkey(Preferences.ComposeItemHook);
            hkCreateFromClipboard.Hotkey = ToHotkey(Preferences.CreateFromClipboardHook);
            hkCreateFromSelection.Hotkey = ToHotkey(Preferences.CreateFromSelectionHook);
            hkScreenCapturing.Hotkey = ToHotkey(Preferences.ScreenCapturingHook);

            // Replaces the designer's English texts with the current language's.
            UpdateUI();
        }

        /// <summary>
        /// Used from the tray menu, so that a language change saved here also renames the menu
        /// entries.
        /// </summary>
        public PreferencesForm(Clipper clipper)
            : this(false)
        {
            this.clipper = clipper;
        }

        private void UpdateUI()
        {
            Text = LocalizationEngine.m_ResourceManager.GetString("Preferences");
            gbAccount.Text = LocalizationEngine.m_ResourceManager.GetString("PrefAccount");
            lbUserNameOrEmail.Text = LocalizationEngine.m_ResourceManager.GetString("PrefUserNameOrEmail");
            lbPassword.Text = LocalizationEngine.m_ResourceManager.GetString("PrefPassword");
            gbGeneral.Text = LocalizationEngine.m_ResourceManager.GetString("PrefGeneral");
            cbStartWithWindows.Text = LocalizationEngine.m_ResourceManager.GetString("PrefStartWithWindows");
            cbCheckForUpdates.Text = LocalizationEngine.m_ResourceManager.GetString("PrefCheckForUpdates");
            lbLanguage.Text = LocalizationEngine.m_ResourceManager.GetString("PrefLanguage");
            gbHotkeys.Text = LocalizationEngine.m_ResourceManager.GetString("PrefHotkeys");
            lbComposeItem.Text = LocalizationEngine.m_ResourceManager.GetString("composeItem");
            lbCreateFromClipboard.Text = LocalizationEngine.m_ResourceManager.GetString("lbCreateFromClipboard");
            lbCreateFromSelection.Text = LocalizationEngine.m_ResourceManager.GetString("lbCreateFromSelection");
            lbScreenCapturing.Text = LocalizationEngine.m_ResourceManager.GetString("lbScreenCapturing");
            btnSave.Text = LocalizationEngine.m_ResourceManager.GetString("Save");
            btnCancel.Text = LocalizationEngine.m_ResourceManager.GetString("Cancel");
        }

        /// <summary>
        /// Hotkey takes the key first; KeyboardHook takes the modifiers first. The two converters
        /// swap the order to match.
        /// </summary>
        private static Hotkey ToHotkey(KeyboardHook hook)
        {
            return new Hotkey(hook.Key, hook.Modifiers);
        }

        /// <summary>
        /// Argument order is the reverse of ToHotkey's; see there.
        /// </summary>
        private static KeyboardHook ToHook(Hotkey hotkey)
        {
            return new KeyboardHook(hotkey.Modifiers, hotkey.Key);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string language = ((Language)cbLanguage.SelectedItem).Code;
            // Compared before Preferences.chosenLanguage is overwritten below, after which the two
            // would always be equal.
            bool languageChanged = language != Preferences.chosenLanguage;

            Preferences.UserNameOrEmail = tbUserNameOrEmail.Text;
            Preferences.UserPassword = tbPassword.Text;
            Preferences.StartWithWindows = cbStartWithWindows.Checked;
            Preferences.CheckForUpdates = cbCheckForUpdates.Checked;
            Preferences.chosenLanguage = language;
            // Setting a changed hotkey moves the clipper's handlers and the registration to it.
            Preferences.ComposeItemHook = ToHook(hkComposeItem.Hotkey);
            Preferences.CreateFromClipboardHook = ToHook(hkCreateFromClipboard.Hotkey);
            Preferences.CreateFromSelectionHook = ToHook(hkCreateFromSelection.Hotkey);
            Preferences.ScreenCapturingHook = ToHook(hkScreenCapturing.Hotkey);
            // On failure the new values are already set in Preferences, but the form stays open so
            // that the user can try again.
            if (!Preferences.Store())
            {
                MessageBox.Show(this, LocalizationEngine.m_ResourceManager.GetString("PrefNotStored"),
                    LocalizationEngine.m_ResourceManager.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The startup shortcut is touched only when it disagrees with the setting, so saving
            // again leaves it as it is.
            if (Preferences.StartWithWindows != Preferences.existsShortcutInStartup())
            {
                if (Preferences.StartWithWindows)
                    Preferences.createShortcutInStartup();
                else
                    Preferences.deleteShortcutFromStartup();
            }

            // Applied only after a successful Store.
            if (languageChanged)
            {
                Logger.Log("Changing the language to " + language, LogLevel.INFO);
                // The engine is switched before the menu is renamed, so that UpdateMenuItemsText
                // reads the new language's strings.
                LocalizationEngine.changeLanguage(language);
                ApiServer.SetLanguage(language);
                if (clipper != null)
                    clipper.UpdateMenuItemsText();
            }

            // ShowDialog callers get OK only on a successful save.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The labels' and buttons' texts set here are replaced by UpdateUI. CancelButton makes Esc
        /// act as Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbAccount = new System.Windows.Forms.GroupBox();
            this.lbUserNameOrEmail = new System.Windows.Forms.Label();
            this.tbUserNameOrEmail = new System.Windows.Forms.TextBox();
            this.lbPassword = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.gbGeneral = new System.Windows.Forms.GroupBox();
            this.cbStartWithWindows = new System.Windows.Forms.CheckBox();
            this.cbCheckForUpdates = new System.Windows.Forms.CheckBox();
            this.lbLanguage = new System.Windows.Forms.Label();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.gbHotkeys = new System.Windows.Forms.GroupBox();
            this.lbComposeItem = new System.Windows.Forms.Label();
            this.hkComposeItem = new HotkeyEdit();
            this.lbCreateFromClipboard = new System.Windows.Forms.Label();
            this.hkCreateFromClipboard = new HotkeyEdit();
            this.lbCreateFromSelection = new System.Windows.Forms.Label();
            this.hkCreateFromSelection = new HotkeyEdit();
            this.lbScreenCapturing = new System.Windows.Forms.Label();
            this.hkScreenCapturing = new HotkeyEdit();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbAccount.SuspendLayout();
            this.gbGeneral.SuspendLayout();
            this.gbHotkeys.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbAccount
            // 
            this.gbAccount.Controls.Add(this.lbUserNameOrEmail);
            this.gbAccount.Controls.Add(this.tbUserNameOrEmail);
            this.gbAccount.Controls.Add(this.lbPassword);
            this.gbAccount.Controls.Add(this.tbPassword);
            this.gbAccount.Location = new System.Drawing.Point(12, 12);
            this.gbAccount.Name = "gbAccount";
            this.gbAccount.Size = new System.Drawing.Size(396, 84);
            this.gbAccount.TabIndex = 0;
            this.gbAccount.TabStop = false;
            this.gbAccount.Text = "Account";
            // 
            // lbUserNameOrEmail
            // 
            this.lbUserNameOrEmail.AutoSize = true;
            this.lbUserNameOrEmail.Location = new System.Drawing.Point(12, 25);
            this.lbUserNameOrEmail.Name = "lbUserNameOrEmail";
            this.lbUserNameOrEmail.TabIndex = 0;
            this.lbUserNameOrEmail.Text = "User name or e-mail:";
            // 
            // tbUserNameOrEmail
            // 
            this.tbUserNameOrEmail.Location = new System.Drawing.Point(170, 22);
            this.tbUserNameOrEmail.Name = "tbUserNameOrEmail";
            this.tbUserNameOrEmail.Size = new System.Drawing.Size(212, 20);
            this.tbUserNameOrEmail.TabIndex = 1;
            // 
            // lbPassword
            // 
            this.lbPassword.AutoSize = true;
            this.lbPassword.Location = new System.Drawing.Point(12, 53);
            this.lbPassword.Name = "lbPassword";
            this.lbPassword.TabIndex = 2;
            this.lbPassword.Text = "Password:";
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new System.Drawing.Point(170, 50);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Size = new System.Drawing.Size(212, 20);
            this.tbPassword.TabIndex = 3;
            this.tbPassword.UseSystemPasswordChar = true;
            // 
            // gbGeneral
            // 
            this.gbGeneral.Controls.Add(this.cbStartWithWindows);
            this.gbGeneral.Controls.Add(this.cbCheckForUpdates);
            this.gbGeneral.Controls.Add(this.lbLanguage);
            this.gbGeneral.Controls.Add(this.cbLanguage);
            this.gbGeneral.Location = new System.Drawing.Point(12, 104);
            this.gbGeneral.Name = "gbGeneral";
            this.gbGeneral.Size = new System.Drawing.Size(396, 104);
            this.gbGeneral.TabIndex = 1;
            this.gbGeneral.TabStop = false;
            this.gbGeneral.Text = "General";
            // 
            // cbStartWithWindows
            // 
            this.cbStartWithWindows.AutoSize = true;
            this.cbStartWithWindows.Location = new System.Drawing.Point(15, 22);
            this.cbStartWithWindows.Name = "cbStartWithWindows";
            this.cbStartWithWindows.TabIndex = 0;
            this.cbStartWithWindows.Text = "Start with Windows";
            // 
            // cbCheckForUpdates
            // 
            this.cbCheckForUpdates.AutoSize = true;
            this.cbCheckForUpdates.Location = new System.Drawing.Point(15, 46);
            this.cbCheckForUpdates.Name = "cbCheckForUpdates";
            this.cbCheckForUpdates.TabIndex = 1;
            this.cbCheckForUpdates.Text = "Check for updates";
            // 
            // lbLanguage
            // 
            this.lbLanguage.AutoSize = true;
            this.lbLanguage.Location = new System.Drawing.Point(12, 76);
            this.lbLanguage.Name = "lbLanguage";
            this.lbLanguage.TabIndex = 2;
            this.lbLanguage.Text = "Language:";
            // 
            // cbLanguage
            // 
            this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguage.Location = new System.Drawing.Point(170, 73);
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Size = new System.Drawing.Size(212, 21);
            this.cbLanguage.TabIndex = 3;
            // 
            // gbHotkeys
            // 
            this.gbHotkeys.Controls.Add(this.lbComposeItem);
            this.gbHotkeys.Controls.Add(this.hkComposeItem);
            this.gbHotkeys.Controls.Add(this.lbCreateFromClipboard);
            this.gbHotkeys.Controls.Add(this.hkCreateFromClipboard);
            this.gbHotkeys.Controls.Add(this.lbCreateFromSelection);
            this.gbHotkeys.Controls.Add(this.hkCreateFromSelection);
            this.gbHotkeys.Controls.Add(this.lbScreenCapturing);
            this.gbHotkeys.Controls.Add(this.hkScreenCapturing);
            this.gbHotkeys.Location = new System.Drawing.Point(12, 216);
            this.gbHotkeys.Name = "gbHotkeys";
            this.gbHotkeys.Size = new System.Drawing.Size(396, 140);
            this.gbHotkeys.TabIndex = 2;
            this.gbHotkeys.TabStop = false;
            this.gbHotkeys.Text = "Hotkeys";
            // 
            // lbComposeItem
            // 
            this.lbComposeItem.AutoSize = true;
            this.lbComposeItem.Location = new System.Drawing.Point(12, 25);
            this.lbComposeItem.Name = "lbComposeItem";
            this.lbComposeItem.TabIndex = 0;
            // 
            // hkComposeItem
            // 
            this.hkComposeItem.Location = new System.Drawing.Point(200, 22);
            this.hkComposeItem.Name = "hkComposeItem";
            this.hkComposeItem.Size = new System.Drawing.Size(182, 20);
            this.hkComposeItem.TabIndex = 1;
            // 
            // lbCreateFromClipboard
            // 
            this.lbCreateFromClipboard.AutoSize = true;
            this.lbCreateFromClipboard.Location = new System.Drawing.Point(12, 53);
            this.lbCreateFromClipboard.Name = "lbCreateFromClipboard";
            this.lbCreateFromClipboard.TabIndex = 2;
            // 
            // hkCreateFromClipboard
            // 
            this.hkCreateFromClipboard.Location = new System.Drawing.Point(200, 50);
            this.hkCreateFromClipboard.Name = "hkCreateFromClipboard";
            this.hkCreateFromClipboard.Size = new System.Drawing.Size(182, 20);
            this.hkCreateFromClipboard.TabIndex = 3;
            // 
            // lbCreateFromSelection
            // 
            this.lbCreateFromSelection.AutoSize = true;
            this.lbCreateFromSelection.Location = new System.Drawing.Point(12, 81);
            this.lbCreateFromSelection.Name = "lbCreateFromSelection";
            this.lbCreateFromSelection.TabIndex = 4;
            // 
            // hkCreateFromSelection
            // 
            this.hkCreateFromSelection.Location = new System.Drawing.Point(200, 78);
            this.hkCreateFromSelection.Name = "hkCreateFromSelection";
            this.hkCreateFromSelection.Size = new System.Drawing.Size(182, 20);
            this.hkCreateFromSelection.TabIndex = 5;
            // 
            // lbScreenCapturing
            // 
            this.lbScreenCapturing.AutoSize = true;
            this.lbScreenCapturing.Location = new System.Drawing.Point(12, 109);
            this.lbScreenCapturing.Name = "lbScreenCapturing";
            this.lbScreenCapturing.TabIndex = 6;
            // 
            // hkScreenCapturing
            // 
            this.hkScreenCapturing.Location = new System.Drawing.Point(200, 106);
            this.hkScreenCapturing.Name = "hkScreenCapturing";
            this.hkScreenCapturing.Size = new System.Drawing.Size(182, 20);
            this.hkScreenCapturing.TabIndex = 7;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(222, 366);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 25);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(318, 366);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // PreferencesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(420, 403);
            this.Controls.Add(this.gbAccount);
            this.Controls.Add(this.gbGeneral);
            this.Controls.Add(this.gbHotkeys);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = Qualemex.Properties.Resources.systray_icon_normal;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PreferencesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.gbAccount.ResumeLayout(false);
            this.gbAccount.PerformLayout();
            this.gbGeneral.ResumeLayout(false);
            this.gbGeneral.PerformLayout();
            this.gbHotkeys.ResumeLayout(false);
            this.gbHotkeys.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbAccount;
        private System.Windows.Forms.Label lbUserNameOrEmail;
        private System.Windows.Forms.TextBox tbUserNameOrEmail;
        private System.Windows.Forms.Label lbPassword;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.GroupBox gbGeneral;
        private System.Windows.Forms.CheckBox cbStartWithWindows;
        private System.Windows.Forms.CheckBox cbCheckForUpdates;
        private System.Windows.Forms.Label lbLanguage;
        private System.Windows.Forms.ComboBox cbLanguage;
        private System.Windows.Forms.GroupBox gbHotkeys;
        private System.Windows.Forms.Label lbComposeItem;
        private HotkeyEdit hkComposeItem;
        private System.Windows.Forms.Label lbCreateFromClipboard;
        private HotkeyEdit hkCreateFromClipboard;
        private System.Windows.Forms.Label lbCreateFromSelection;
        private HotkeyEdit hkCreateFromSelection;
        private System.Windows.Forms.Label lbScreenCapturing;
        private HotkeyEdit hkScreenCapturing;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
    }
}
