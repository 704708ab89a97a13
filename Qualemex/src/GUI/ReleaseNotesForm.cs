using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using LocalizationEngine = TelraRen.Lang.LocalizationEngine;
using TelraRen;

namespace Qualemex.GUI
{
    /// <summary>
    /// Shows the release notes of the versions newer than the running one and asks whether to
    /// update now (DialogResult.Yes) or not now (DialogResult.No).
    /// </summary>
    public class ReleaseNotesForm : Form
    {
        public ReleaseNotesForm(UpdateInfo info)
        {
            InitializeComponent();

            Text = LocalizationEngine.m_ResourceManager.GetString("ReleaseNotesTitle");
            lbNewVersion.Text = string.Format(LocalizationEngine.m_ResourceManager.GetString("ReleaseNotesNewVersion"), info.Version);
            btnUpdate.Text = LocalizationEngine.m_ResourceManager.GetString("Update");
            btnNotNow.Text = LocalizationEngine.m_ResourceManager.GetString("ReleaseNotesNotNow");

            tbReleaseNotes.Text = composeNotes(info.ReleaseNotes);
        }

        /// <summary>
        /// Joins the notes newest version first, each headed by its version, in the chosen
        /// language where the version has a note in it, else in English.
        /// </summary>
        private static string composeNotes(ReleaseNotesCollection notes)
        {
            // Updater keeps the language codes in lower case.
            ReleaseNote shown = new ReleaseNote();
            // English is read first, so the chosen language, read second, overwrites the same
            // versions. Versions without a note in that language keep the English one.
            foreach (string language in new string[] { "en", Preferences.chosenLanguage.ToLower() })
            {
                ReleaseNote languageNotes;
                // A language with no notes is skipped.
                if (notes.TryGetValue(language, out languageNotes))
                {
                    foreach (KeyValuePair<Version, string> note in languageNotes)
                        shown[note.Key] = note.Value;
                }
            }

            StringBuilder text = new StringBuilder();
            // Example: en has 1.2 "A" and 1.3 "B", and the chosen language has 1.3 "C". The text
            // then shows 1.3 "C" first, then 1.2 "A".
            foreach (KeyValuePair<Version, string> note in shown.OrderByDescending(n => n.Key))
            {
                text.Append(string.Format(LocalizationEngine.m_ResourceManager.GetString("ReleaseNotesVersion"), note.Key)).Append("\r\n");
                text.Append(note.Value.Trim()).Append("\r\n\r\n");
            }
            // Removes the blank lines after the last note. With no notes at all, the box stays
            // empty.
            return text.ToString().TrimEnd();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lbNewVersion = new System.Windows.Forms.Label();
            this.tbReleaseNotes = new System.Windows.Forms.TextBox();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.btnNotNow = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbNewVersion
            // 
            this.lbNewVersion.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbNewVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbNewVersion.Location = new System.Drawing.Point(8, 8);
            this.lbNewVersion.Name = "lbNewVersion";
            this.lbNewVersion.Size = new System.Drawing.Size(448, 28);
            this.lbNewVersion.TabIndex = 0;
            this.lbNewVersion.Text = "A new version is available";
            // 
            // tbReleaseNotes
            // 
            this.tbReleaseNotes.BackColor = System.Drawing.SystemColors.Window;
            this.tbReleaseNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbReleaseNotes.Location = new System.Drawing.Point(8, 36);
            this.tbReleaseNotes.Multiline = true;
            this.tbReleaseNotes.Name = "tbReleaseNotes";
            this.tbReleaseNotes.ReadOnly = true;
            this.tbReleaseNotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbReleaseNotes.Size = new System.Drawing.Size(448, 245);
            this.tbReleaseNotes.TabIndex = 2;
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Controls.Add(this.btnNotNow);
            this.buttonsPanel.Controls.Add(this.btnUpdate);
            this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonsPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.buttonsPanel.Location = new System.Drawing.Point(8, 281);
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.Size = new System.Drawing.Size(448, 35);
            this.buttonsPanel.TabIndex = 1;
            // 
            // btnNotNow
            // 
            this.btnNotNow.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNotNow.Name = "btnNotNow";
            this.btnNotNow.Size = new System.Drawing.Size(90, 23);
            this.btnNotNow.TabIndex = 1;
            this.btnNotNow.Text = "Not now";
            this.btnNotNow.UseVisualStyleBackColor = true;
            // 
            // btnUpdate
            // 
            this.btnUpdate.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(90, 23);
            this.btnUpdate.TabIndex = 0;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            // 
            // ReleaseNotesForm
            // 
            this.AcceptButton = this.btnUpdate;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnNotNow;
            this.ClientSize = new System.Drawing.Size(464, 324);
            // Docked controls are laid out from the last added, so the notes fill what the
            // label and the buttons leave.
            this.Controls.Add(this.tbReleaseNotes);
            this.Controls.Add(this.lbNewVersion);
            this.Controls.Add(this.buttonsPanel);
            this.Icon = Qualemex.Properties.Resources.systray_icon_normal;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(360, 240);
            this.Name = "ReleaseNotesForm";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Release Notes";
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lbNewVersion;
        private System.Windows.Forms.TextBox tbReleaseNotes;
        private System.Windows.Forms.FlowLayoutPanel buttonsPanel;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnNotNow;
    }
}
