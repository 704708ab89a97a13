using System;
using System.Windows.Forms;
using TelraRen.Lang;

namespace Qualemex.QualemexOfflineQueue
{
    /// <summary>
    /// Shows the details of one queued item. An item whose sending failed can be queued again.
    /// </summary>
    public class QueueItemForm : Form
    {
        /// <summary>
        /// UpdateQueueItem changes this instance in place; the send worker sees the new status only
        /// if this is the same object the queue list holds.
        /// </summary>
        private QueueItem queueItem;

        public QueueItemForm(QueueItem queueItem)
        {
            InitializeComponent();
            this.queueItem = queueItem;

            Text = LocalizationEngine.m_ResourceManager.GetString("QueueItemFormTitle");
            lbTitleName.Text = LocalizationEngine.m_ResourceManager.GetString("lbTitle");
            lbQueuedName.Text = LocalizationEngine.m_ResourceManager.GetString("Queued");
            lbStatusName.Text = LocalizationEngine.m_ResourceManager.GetString("Status");
            lbDescriptionName.Text = LocalizationEngine.m_ResourceManager.GetString("QueueItemDescription");
            lbBodyName.Text = LocalizationEngine.m_ResourceManager.GetString("QueueItemBody");
            btnQueueAgain.Text = LocalizationEngine.m_ResourceManager.GetString("QueueItemQueueAgain");
            // The close button reads OK but returns Cancel, and as the CancelButton it also closes
            // the form on Escape.
            btnClose.Text = LocalizationEngine.m_ResourceManager.GetString("OK");

            tbTitle.Text = queueItem.ItemData.Title;
            lbQueued.Text = queueItem.QueuedAt.ToString();
            lbStatus.Text = QueueForm.DefineQueueStatusString(queueItem.Status);
            lbDescription.Text = queueItem.Description;
            // Items saved from SaveItemForm hold RTF. Mono does not throw when plain text is set
            // as Rtf, so the RTF header decides.
            if (queueItem.ItemData.Body.StartsWith(@"{\rtf"))
                rtbBody.Rtf = queueItem.ItemData.Body;
            else
                rtbBody.Text = queueItem.ItemData.Body;

            // Only failed items can be queued again; for any other status the button stays hidden.
            btnQueueAgain.Visible = queueItem.Status == QueueStatus.Error;
        }

        private void btnQueueAgain_Click(object sender, EventArgs e)
        {
            QueueManager.UpdateQueueItem(queueItem);
            // Setting DialogResult closes the modal dialog with OK, so the caller can tell a
            // requeue from a plain close, which gives Cancel.
            DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tablePanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.lbTitleName = new System.Windows.Forms.Label();
            this.tbTitle = new System.Windows.Forms.TextBox();
            this.lbQueuedName = new System.Windows.Forms.Label();
            this.lbQueued = new System.Windows.Forms.Label();
            this.lbStatusName = new System.Windows.Forms.Label();
            this.lbStatus = new System.Windows.Forms.Label();
            this.lbDescriptionName = new System.Windows.Forms.Label();
            this.lbDescription = new System.Windows.Forms.Label();
            this.lbBodyName = new System.Windows.Forms.Label();
            this.rtbBody = new System.Windows.Forms.RichTextBox();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnQueueAgain = new System.Windows.Forms.Button();
            this.tablePanelMain.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tablePanelMain
            // 
            this.tablePanelMain.ColumnCount = 2;
            this.tablePanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tablePanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tablePanelMain.Controls.Add(this.lbTitleName, 0, 0);
            this.tablePanelMain.Controls.Add(this.tbTitle, 1, 0);
            this.tablePanelMain.Controls.Add(this.lbQueuedName, 0, 1);
            this.tablePanelMain.Controls.Add(this.lbQueued, 1, 1);
            this.tablePanelMain.Controls.Add(this.lbStatusName, 0, 2);
            this.tablePanelMain.Controls.Add(this.lbStatus, 1, 2);
            this.tablePanelMain.Controls.Add(this.lbDescriptionName, 0, 3);
            this.tablePanelMain.Controls.Add(this.lbDescription, 1, 3);
            this.tablePanelMain.Controls.Add(this.lbBodyName, 0, 4);
            this.tablePanelMain.Controls.Add(this.rtbBody, 0, 5);
            this.tablePanelMain.Controls.Add(this.buttonsPanel, 0, 6);
            this.tablePanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePanelMain.Location = new System.Drawing.Point(0, 0);
            this.tablePanelMain.Name = "tablePanelMain";
            this.tablePanelMain.Padding = new System.Windows.Forms.Padding(6);
            this.tablePanelMain.RowCount = 7;
            this.tablePanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tablePanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tablePanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tablePanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tablePanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tablePanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tablePanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tablePanelMain.Size = new System.Drawing.Size(484, 361);
            this.tablePanelMain.TabIndex = 0;
            // 
            // lbTitleName
            // 
            this.lbTitleName.AutoSize = true;
            this.lbTitleName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbTitleName.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.lbTitleName.Name = "lbTitleName";
            this.lbTitleName.Text = "Title";
            // 
            // tbTitle
            // 
            this.tbTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbTitle.Name = "tbTitle";
            this.tbTitle.ReadOnly = true;
            this.tbTitle.TabIndex = 1;
            // 
            // lbQueuedName
            // 
            this.lbQueuedName.AutoSize = true;
            this.lbQueuedName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbQueuedName.Margin = new System.Windows.Forms.Padding(3);
            this.lbQueuedName.Name = "lbQueuedName";
            this.lbQueuedName.Text = "Queued";
            // 
            // lbQueued
            // 
            this.lbQueued.AutoSize = true;
            this.lbQueued.Margin = new System.Windows.Forms.Padding(3);
            this.lbQueued.Name = "lbQueued";
            // 
            // lbStatusName
            // 
            this.lbStatusName.AutoSize = true;
            this.lbStatusName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbStatusName.Margin = new System.Windows.Forms.Padding(3);
            this.lbStatusName.Name = "lbStatusName";
            this.lbStatusName.Text = "Status";
            // 
            // lbStatus
            // 
            this.lbStatus.AutoSize = true;
            this.lbStatus.Margin = new System.Windows.Forms.Padding(3);
            this.lbStatus.Name = "lbStatus";
            // 
            // lbDescriptionName
            // 
            this.lbDescriptionName.AutoSize = true;
            this.lbDescriptionName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbDescriptionName.Margin = new System.Windows.Forms.Padding(3);
            this.lbDescriptionName.Name = "lbDescriptionName";
            this.lbDescriptionName.Text = "Description";
            // 
            // lbDescription
            // 
            this.lbDescription.AutoSize = true;
            this.lbDescription.Margin = new System.Windows.Forms.Padding(3);
            this.lbDescription.MaximumSize = new System.Drawing.Size(380, 0);
            this.lbDescription.Name = "lbDescription";
            // 
            // lbBodyName
            // 
            this.lbBodyName.AutoSize = true;
            this.lbBodyName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbBodyName.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.lbBodyName.Name = "lbBodyName";
            this.lbBodyName.Text = "Content";
            // 
            // rtbBody
            // 
            this.rtbBody.BackColor = System.Drawing.SystemColors.Window;
            this.tablePanelMain.SetColumnSpan(this.rtbBody, 2);
            this.rtbBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbBody.Name = "rtbBody";
            this.rtbBody.ReadOnly = true;
            this.rtbBody.TabIndex = 2;
            // 
            // buttonsPanel
            // 
            this.tablePanelMain.SetColumnSpan(this.buttonsPanel, 2);
            this.buttonsPanel.Controls.Add(this.btnClose);
            this.buttonsPanel.Controls.Add(this.btnQueueAgain);
            this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonsPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "OK";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnQueueAgain
            // 
            this.btnQueueAgain.Name = "btnQueueAgain";
            this.btnQueueAgain.Size = new System.Drawing.Size(110, 23);
            this.btnQueueAgain.TabIndex = 1;
            this.btnQueueAgain.Text = "Queue again";
            this.btnQueueAgain.UseVisualStyleBackColor = true;
            this.btnQueueAgain.Click += new System.EventHandler(this.btnQueueAgain_Click);
            // 
            // QueueItemForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(484, 361);
            this.Controls.Add(this.tablePanelMain);
            this.Icon = Qualemex.Properties.Resources.systray_icon_normal;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(360, 280);
            this.Name = "QueueItemForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Queued Item";
            this.tablePanelMain.ResumeLayout(false);
            this.tablePanelMain.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tablePanelMain;
        private System.Windows.Forms.Label lbTitleName;
        private System.Windows.Forms.TextBox tbTitle;
        private System.Windows.Forms.Label lbQueuedName;
        private System.Windows.Forms.Label lbQueued;
        private System.Windows.Forms.Label lbStatusName;
        private System.Windows.Forms.Label lbStatus;
        private System.Windows.Forms.Label lbDescriptionName;
        private System.Windows.Forms.Label lbDescription;
        private System.Windows.Forms.Label lbBodyName;
        private System.Windows.Forms.RichTextBox rtbBody;
        private System.Windows.Forms.FlowLayoutPanel buttonsPanel;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnQueueAgain;
    }
}
