using System;
using System.Drawing;
using System.Windows.Forms;

using LocalizationEngine = TelraRen.Lang.LocalizationEngine;

namespace Qualemex.GUI
{
    /// <summary>
    /// A rich text box under a toolbar whose buttons format, cut, copy and paste its selection.
    /// </summary>
    public class RichTextboxAndToolbarControl : UserControl
    {
        public RichTextboxAndToolbarControl()
        {
            InitializeComponent();
            // Mono applies a font or colour set before the box has its handle to the whole text
            // once the handle is made, which would flatten RTF set before the form shows (Create
            // from Clipboard). Making the handle now keeps that formatting.
            var handle = richTextBox.Handle;

            // The buttons show images only, so these tool tips are their only text.
            btnBold.ToolTipText = LocalizationEngine.m_ResourceManager.GetString("ttBold");
            btnItalic.ToolTipText = LocalizationEngine.m_ResourceManager.GetString("ttItalic");
            btnUnderline.ToolTipText = LocalizationEngine.m_ResourceManager.GetString("ttUnderline");
            btnFont.ToolTipText = LocalizationEngine.m_ResourceManager.GetString("ttFont");
            btnTextColor.ToolTipText = LocalizationEngine.m_ResourceManager.GetString("ttTextColor");
            btnBackgroundColor.ToolTipText = LocalizationEngine.m_ResourceManager.GetString("ttBackgroundColor");
            btnAlignLeft.ToolTipText = LocalizationEngine.m_ResourceManager.GetString("ttAlignLeft");
            btnAlignCenter.ToolTipText = LocalizationEngine.m_ResourceManager.GetString("ttAlignCenter");
            btnAlignRight.ToolTipText = LocalizationEngine.m_ResourceManager.GetString("ttAlignRight");
            btnBulletedList.ToolTipText = LocalizationEngine.m_ResourceManager.GetString("ttBulletedList");
            btnCut.ToolTipText = LocalizationEngine.m_ResourceManager.GetString("ttCut");
            btnCopy.ToolTipText = LocalizationEngine.m_ResourceManager.GetString("ttCopy");
            btnPaste.ToolTipText = LocalizationEngine.m_ResourceManager.GetString("ttPaste");
        }

        /// <summary>
        /// Text is the plain text: reading it drops formatting, and setting it replaces the whole
        /// content, RTF included.
        /// </summary>
        public override string Text
        {
            get { return richTextBox.Text; }
            set { richTextBox.Text = value; }
        }

        /// <summary>
        /// Turns the style on when the selection's font lacks it and off when it has it. A
        /// selection of mixed fonts has no SelectionFont and takes the box's font.
        /// </summary>
        private void toggleSelectionStyle(FontStyle style)
        {
            var font = richTextBox.SelectionFont ?? richTextBox.Font;
            // XOR flips only the given style: Bold|Italic ^ Bold gives Italic, and Italic ^ Bold
            // gives Bold|Italic.
            richTextBox.SelectionFont = new Font(font, font.Style ^ style);
        }

        /// <summary>
        /// Returns the colour chosen in the dialog, or null when it is cancelled.
        /// </summary>
        private Color? chooseColor(Color color)
        {
            using (var dialog = new ColorDialog { Color = color })
            {
                // The cast gives both branches the type Color?, which the conditional operator
                // needs.
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.Color : (Color?)null;
            }
        }

        #region EventHandlers
        private void btnBold_Click(object sender, EventArgs e)
        {
            toggleSelectionStyle(FontStyle.Bold);
        }

        private void btnItalic_Click(object sender, EventArgs e)
        {
            toggleSelectionStyle(FontStyle.Italic);
        }

        private void btnUnderline_Click(object sender, EventArgs e)
        {
            toggleSelectionStyle(FontStyle.Underline);
        }

        private void btnFont_Click(object sender, EventArgs e)
        {
            using (var dialog = new FontDialog { Font = richTextBox.SelectionFont ?? richTextBox.Font })
            {
                // The chosen font applies to the whole selection and replaces any mixed fonts and
                // styles in it.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    richTextBox.SelectionFont = dialog.Font;
            }
        }

        private void btnTextColor_Click(object sender, EventArgs e)
        {
            var color = chooseColor(richTextBox.SelectionColor);
            if (color.HasValue)
                richTextBox.SelectionColor = color.Value;
        }

        private void btnBackgroundColor_Click(object sender, EventArgs e)
        {
            var color = chooseColor(richTextBox.SelectionBackColor);
            if (color.HasValue)
                richTextBox.SelectionBackColor = color.Value;
        }

        private void btnAlignLeft_Click(object sender, EventArgs e)
        {
            richTextBox.SelectionAlignment = HorizontalAlignment.Left;
        }

        private void btnAlignCenter_Click(object sender, EventArgs e)
        {
            richTextBox.SelectionAlignment = HorizontalAlignment.Center;
        }

        private void btnAlignRight_Click(object sender, EventArgs e)
        {
            richTextBox.SelectionAlignment = HorizontalAlignment.Right;
        }

        private void btnBulletedList_Click(object sender, EventArgs e)
        {
            richTextBox.SelectionBullet = !richTextBox.SelectionBullet;
        }

        private void btnCut_Click(object sender, EventArgs e)
        {
            richTextBox.Cut();
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            richTextBox.Copy();
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            // Pastes at the caret, replacing the selection.
            richTextBox.Paste();
        }
        #endregion EventHandlers

        #region Windows Form Designer generated code

        /// <summary>
        /// The rich text box is added before the tool strip, which docks at the top by default.
        /// Docking lays out the last added control first, so the strip takes its row and the box
        /// fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btnBold = new System.Windows.Forms.ToolStripButton();
            this.btnItalic = new System.Windows.Forms.ToolStripButton();
            this.btnUnderline = new System.Windows.Forms.ToolStripButton();
            this.btnFont = new System.Windows.Forms.ToolStripButton();
            this.btnTextColor = new System.Windows.Forms.ToolStripButton();
            this.btnBackgroundColor = new System.Windows.Forms.ToolStripButton();
            this.separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAlignLeft = new System.Windows.Forms.ToolStripButton();
            this.btnAlignCenter = new System.Windows.Forms.ToolStripButton();
            this.btnAlignRight = new System.Windows.Forms.ToolStripButton();
            this.btnBulletedList = new System.Windows.Forms.ToolStripButton();
            this.separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnCut = new System.Windows.Forms.ToolStripButton();
            this.btnCopy = new System.Windows.Forms.ToolStripButton();
            this.btnPaste = new System.Windows.Forms.ToolStripButton();
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnBold,
            this.btnItalic,
            this.btnUnderline,
            this.btnFont,
            this.btnTextColor,
            this.btnBackgroundColor,
            this.separator1,
            this.btnAlignLeft,
            this.btnAlignCenter,
            this.btnAlignRight,
            this.btnBulletedList,
            this.separator2,
            this.btnCut,
            this.btnCopy,
            this.btnPaste});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(500, 25);
            this.toolStrip.TabIndex = 0;
            // 
            // btnBold
            // 
            this.btnBold.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnBold.Image = Qualemex.Properties.Resources.bold1;
            this.btnBold.Name = "btnBold";
            this.btnBold.Click += new System.EventHandler(this.btnBold_Click);
            // 
            // btnItalic
            // 
            this.btnItalic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnItalic.Image = Qualemex.Properties.Resources.italic1;
            this.btnItalic.Name = "btnItalic";
            this.btnItalic.Click += new System.EventHandler(this.btnItalic_Click);
            // 
            // btnUnderline
            // 
            this.btnUnderline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnUnderline.Image = Qualemex.Properties.Resources.underline1;
            this.btnUnderline.Name = "btnUnderline";
            this.btnUnderline.Click += new System.EventHandler(this.btnUnderline_Click);
            // 
            // btnFont
            // 
            this.btnFont.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFont.Image = Qualemex.Properties.Resources.font;
            this.btnFont.Name = "btnFont";
            this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
            // 
            // btnTextColor
            // 
            this.btnTextColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnTextColor.Image = Qualemex.Properties.Resources.select_color_text;
            this.btnTextColor.Name = "btnTextColor";
            this.btnTextColor.Click += new System.EventHandler(this.btnTextColor_Click);
            // 
            // btnBackgroundColor
            // 
            this.btnBackgroundColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnBackgroundColor.Image = Qualemex.Properties.Resources.select_background_color;
            this.btnBackgroundColor.Name = "btnBackgroundColor";
            this.btnBackgroundColor.Click += new System.EventHandler(this.btnBackgroundColor_Click);
            // 
            // separator1
            // 
            this.separator1.Name = "separator1";
            // 
            // btnAlignLeft
            // 
            this.btnAlignLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAlignLeft.Image = Qualemex.Properties.Resources.align_left;
            this.btnAlignLeft.Name = "btnAlignLeft";
            this.btnAlignLeft.Click += new System.EventHandler(this.btnAlignLeft_Click);
            // 
            // btnAlignCenter
            // 
            this.btnAlignCenter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAlignCenter.Image = Qualemex.Properties.Resources.align_center;
            this.btnAlignCenter.Name = "btnAlignCenter";
            this.btnAlignCenter.Click += new System.EventHandler(this.btnAlignCenter_Click);
            // 
            // btnAlignRight
            // 
            this.btnAlignRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAlignRight.Image = Qualemex.Properties.Resources.align_right;
            this.btnAlignRight.Name = "btnAlignRight";
            this.btnAlignRight.Click += new System.EventHandler(this.btnAlignRight_Click);
            // 
            // btnBulletedList
            // 
            this.btnBulletedList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnBulletedList.Image = Qualemex.Properties.Resources.bulleted_list;
            this.btnBulletedList.Name = "btnBulletedList";
            this.btnBulletedList.Click += new System.EventHandler(this.btnBulletedList_Click);
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            // 
            // btnCut
            // 
            this.btnCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCut.Image = Qualemex.Properties.Resources.cut;
            this.btnCut.Name = "btnCut";
            this.btnCut.Click += new System.EventHandler(this.btnCut_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCopy.Image = Qualemex.Properties.Resources.copy;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPaste.Image = Qualemex.Properties.Resources.paste;
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // richTextBox
            // 
            this.richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox.Location = new System.Drawing.Point(0, 25);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.Size = new System.Drawing.Size(500, 275);
            this.richTextBox.TabIndex = 1;
            // 
            // RichTextboxAndToolbarControl
            // 
            this.Controls.Add(this.richTextBox);
            this.Controls.Add(this.toolStrip);
            this.Name = "RichTextboxAndToolbarControl";
            this.Size = new System.Drawing.Size(500, 300);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Public: callers can reach the box directly, for example its Rtf, which Text does not
        /// give.
        /// </summary>
        public System.Windows.Forms.RichTextBox richTextBox;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton btnBold;
        private System.Windows.Forms.ToolStripButton btnItalic;
        private System.Windows.Forms.ToolStripButton btnUnderline;
        private System.Windows.Forms.ToolStripButton btnFont;
        private System.Windows.Forms.ToolStripButton btnTextColor;
        private System.Windows.Forms.ToolStripButton btnBackgroundColor;
        private System.Windows.Forms.ToolStripSeparator separator1;
        private System.Windows.Forms.ToolStripButton btnAlignLeft;
        private System.Windows.Forms.ToolStripButton btnAlignCenter;
        private System.Windows.Forms.ToolStripButton btnAlignRight;
        private System.Windows.Forms.ToolStripButton btnBulletedList;
        private System.Windows.Forms.ToolStripSeparator separator2;
        private System.Windows.Forms.ToolStripButton btnCut;
        private System.Windows.Forms.ToolStripButton btnCopy;
        private System.Windows.Forms.ToolStripButton btnPaste;
    }
}
