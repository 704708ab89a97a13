using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using MiraTix;
using TelraRen.Lang;

namespace Qualemex.QualemexOfflineQueue
{
    /// <summary>
    /// Lists queued items, shows the online or offline state, and removes or opens items. It can
    /// only be built with AccessKey.
    /// </summary>
    public class QueueForm : Form
    {
        /// <summary>
        /// Must equal the argument QueueManager passes; any other value makes the constructor
        /// throw.
        /// </summary>
        internal const string AccessKey = "queueManager = QueueManager.GetInstance();";

        private bool inited = false;
        private IContainer components;
        private DataGridView dgvQueue;
        private Label label1;
        private ToolStrip queueToolbar;
        private ToolStripButton buttonRefresh;
        private ToolStripButton buttonRemove;
        private GroupBox queuedItemsBox;
        private PictureBox pictureOffline;
        private PictureBox pictureOnline;
        private DataGridViewTextBoxColumn clTitle;
        private DataGridViewTextBoxColumn clQueued;
        private DataGridViewTextBoxColumn clStatus;
        private ToolTip tooltipOnline;
        private ToolTip toolTipOffline;
        private Timer timer;

        private ContextMenuStrip contextMenuQItemActions;
        private ToolStripMenuItem menuItemViewDetails;
        private ToolStripMenuItem menuItemRemove;
        private ToolStripSeparator toolStripSeparator1;

        public QueueForm(string key)
        {
            InitializeComponent();
            UpdateUI();
            // onItemsChanged does nothing until this is true, and again after the form closes. The
            // key check runs after the controls are built.
            inited = true;

            if (key != AccessKey)
            {
                throw new System.ArgumentException("Cannot show the queue form directly. Use the ShowQueueForm method of the QueueManager.");
            }
            
            QueueManager.Connected += new EventHandler(OnConnected);
            QueueManager.Disconnected += new EventHandler(OnDisconnected);
            QueueManager.ItemsChanged += new EventHandler(onItemsChanged);

            // The events only report later changes, so the grid and the online icon are filled
            // once here.
            onItemsChanged(this, null);

            if (QueueManager.IsOnline())
                OnConnected(null, null);
            else
                OnDisconnected(null, null);
        }

        /// <summary>
        /// Menu items are looked up by Name, so renaming them in the designer makes these lookups
        /// return null.
        /// </summary>
        private void UpdateUI()
        {
            Text = LocalizationEngine.m_ResourceManager.GetString("QueuedItems");
            queuedItemsBox.Text = LocalizationEngine.m_ResourceManager.GetString("QueuedItems");
            clTitle.HeaderText = LocalizationEngine.m_ResourceManager.GetString("lbTitle");
            clStatus.HeaderText = LocalizationEngine.m_ResourceManager.GetString("Status");
            clQueued.HeaderText = LocalizationEngine.m_ResourceManager.GetString("Queued");

            contextMenuQItemActions.Items["menuItemRemove"].Text = LocalizationEngine.m_ResourceManager.GetString("Remove");
            contextMenuQItemActions.Items["menuItemViewDetails"].Text = LocalizationEngine.m_ResourceManager.GetString("ViewDetails");

            buttonRefresh.ToolTipText = LocalizationEngine.m_ResourceManager.GetString("Refresh");
            buttonRemove.ToolTipText = LocalizationEngine.m_ResourceManager.GetString("RemoveJobs");

            tooltipOnline.SetToolTip(pictureOnline, LocalizationEngine.m_ResourceManager.GetString("WorkingOnline"));
            toolTipOffline.SetToolTip(pictureOffline, LocalizationEngine.m_ResourceManager.GetString("WorkingOffline"));
        }

        /// <summary>
        /// Any status not listed here shows as an empty string.
        /// </summary>
        public static string DefineQueueStatusString(QueueStatus status)
        {
            switch (status)
            {
                case QueueStatus.Waiting:
                    return LocalizationEngine.m_ResourceManager.GetString("QueueStatusWaiting");
                case QueueStatus.Sending:
                    return LocalizationEngine.m_ResourceManager.GetString("QueueStatusSending");
                case QueueStatus.Error:
                    return LocalizationEngine.m_ResourceManager.GetString("QueueStatusError");
                default:
                    return "";
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            inited = false;
            // A new delegate with the same target and method removes the original. Without this,
            // the static events would keep calling into the closed form.
            QueueManager.Connected -= new EventHandler(OnConnected);
            QueueManager.Disconnected -= new EventHandler(OnDisconnected);
            QueueManager.ItemsChanged -= new EventHandler(onItemsChanged);
        }

        private void onItemsChanged(object sender, EventArgs e)
        {
            // Every refresh rebuilds all rows. Selection is carried over by matching QueuedAt
            // ticks, the only key the rows hold.
            lock (dgvQueue)
            {
                if (!inited)
                    return;

                // Records whether row 0 was selected before the rebuild, so a selection of it that
                // the refresh adds is cleared below.
                bool top = false;

                if (dgvQueue.Rows.Count > 0)
                {
                    top = dgvQueue.Rows[0].Selected;
                }

                DateTime[] selected = null;
                if (dgvQueue.SelectedRows.Count > 0)
                {
                    selected = new DateTime[dgvQueue.SelectedRows.Count];
                    for (int i = 0; i < dgvQueue.SelectedRows.Count; i++)
                    {
                        // The clQueued cell holds a DateTime, because rows are only added with
                        // QueuedAt in that column.
                        selected[i] = (DateTime)dgvQueue.SelectedRows[i].Cells["clQueued"].Value;
                    }
                }

                dgvQueue.Rows.Clear();
                foreach (QueueItem item in QueueManager.GetQueuedItems())
                {
                    this.dgvQueue.Rows.Add(new object[] {
                            item.ItemData.Title,
                            item.QueuedAt,
                            DefineQueueStatusString( item.Status ) });

                    dgvQueue.Rows[dgvQueue.Rows.Count - 1].Cells["clStatus"].ToolTipText = item.Description;

                    if (selected != null)
                    {
                        foreach (DateTime queuedAt in selected)
                        {
                            if (queuedAt.Ticks == item.QueuedAt.Ticks)
                            {
                                dgvQueue.Rows[dgvQueue.Rows.Count - 1].Selected = true;
                                break;
                            }
                        }
                    }
                }


                if (dgvQueue.Rows.Count > 0 && !top)
                {
                    dgvQueue.Rows[0].Selected = false;

                }

                // lock is reentrant on the same thread, so a handler run by DoEvents can enter
                // this method again.
                Application.DoEvents();
            }
        }
        

        private void OnConnected(object sender, EventArgs e)
        {
            pictureOnline.Visible = true;
            pictureOffline.Visible = false;
        }

        private void OnDisconnected(object sender, EventArgs e)
        {
            pictureOnline.Visible = false;
            pictureOffline.Visible = true;
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            QueueManager.Refresh();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            removeSelectedItems();

        }

        private void removeSelectedItems()
        {
            lock (dgvQueue)
            {
                // Each row is matched back to its item by QueuedAt; rows whose item is no longer
                // found are skipped.
                foreach (DataGridViewRow row in dgvQueue.SelectedRows)
                {
                    if (row.Selected)
                    {
                        QueueItem qi = QueueManager.FindItemByDate((DateTime)row.Cells["clQueued"].Value);
                        if (qi != null)
                        {
                            QueueManager.RemoveItem(qi);
                        }
                    }
                }
            }
        }

        private void dgvQueue_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 when the header is double-clicked.
            if (e.RowIndex < 0)
                return;

            DataGridViewRow row = dgvQueue.Rows[e.RowIndex];
            QueueItem qi = QueueManager.FindItemByDate((DateTime)row.Cells["clQueued"].Value);
            if (!QueueManager.IsOwnerAuthorized(qi))
                return;
            QueueItemForm dialog = new QueueItemForm(qi);
            dialog.ShowDialog(this);
            dialog.Dispose();
        }

        private void menuItemViewDetails_Click(object sender, EventArgs e)
        {
            ViewSelectedItem();
        }

        private void menuItemRemove_Click(object sender, EventArgs e)
        {
            removeSelectedItems();
        }

        private void dgvQueue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                removeSelectedItems(); 
            }
            else if (e.KeyCode == Keys.Return)
            {
                ViewSelectedItem();
                // Handled keeps the grid from processing Enter itself.
                e.Handled = true;
            }
        }
        /// <summary>
        /// Opens at most one dialog: the first selected row whose owner is authorized.
        /// </summary>
        private void ViewSelectedItem()
        {
            QueueItem qi;
            foreach (DataGridViewRow row in dgvQueue.SelectedRows)
            {
                qi = QueueManager.FindItemByDate((DateTime)row.Cells["clQueued"].Value);
                if (QueueManager.IsOwnerAuthorized(qi))
                {
                    QueueItemForm dialog = new QueueItemForm(qi);
                    dialog.ShowDialog(this);
                    dialog.Dispose();
                    break;
                }
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueueForm));
            this.dgvQueue = new System.Windows.Forms.DataGridView();
            this.clTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clQueued = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuQItemActions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemViewDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.queueToolbar = new System.Windows.Forms.ToolStrip();
            this.buttonRefresh = new System.Windows.Forms.ToolStripButton();
            this.buttonRemove = new System.Windows.Forms.ToolStripButton();
            this.queuedItemsBox = new System.Windows.Forms.GroupBox();
            this.pictureOffline = new System.Windows.Forms.PictureBox();
            this.pictureOnline = new System.Windows.Forms.PictureBox();
            this.tooltipOnline = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipOffline = new System.Windows.Forms.ToolTip(this.components);
            this.timer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgvQueue)).BeginInit();
            this.contextMenuQItemActions.SuspendLayout();
            this.queueToolbar.SuspendLayout();
            this.queuedItemsBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureOffline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureOnline)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvQueue
            // 
            this.dgvQueue.AllowUserToAddRows = false;
            this.dgvQueue.AllowUserToDeleteRows = false;
            this.dgvQueue.AllowUserToResizeColumns = false;
            this.dgvQueue.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.ButtonFace;
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.ActiveCaption;
            this.dgvQueue.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvQueue.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dgvQueue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvQueue.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Raised;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvQueue.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvQueue.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvQueue.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clTitle,
            this.clQueued,
            this.clStatus});
            this.dgvQueue.ContextMenuStrip = this.contextMenuQItemActions;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.ButtonFace;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvQueue.DefaultCellStyle = dataGridViewCellStyle3;
            this.dgvQueue.EnableHeadersVisualStyles = false;
            this.dgvQueue.GridColor = System.Drawing.SystemColors.ControlText;
            this.dgvQueue.Location = new System.Drawing.Point(8, 19);
            this.dgvQueue.Name = "dgvQueue";
            this.dgvQueue.ReadOnly = true;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.ActiveCaption;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvQueue.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvQueue.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.ButtonFace;
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.ActiveCaption;
            this.dgvQueue.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvQueue.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dgvQueue.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.dgvQueue.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.ActiveCaption;
            this.dgvQueue.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvQueue.Size = new System.Drawing.Size(472, 140);
            this.dgvQueue.TabIndex = 0;
            this.dgvQueue.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvQueue_CellDoubleClick);
            this.dgvQueue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvQueue_KeyDown);
            // 
            // clTitle
            // 
            this.clTitle.HeaderText = "Title";
            this.clTitle.Name = "clTitle";
            this.clTitle.ReadOnly = true;
            this.clTitle.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clTitle.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clTitle.Width = 200;
            // 
            // clQueued
            // 
            this.clQueued.HeaderText = "Queued";
            this.clQueued.Name = "clQueued";
            this.clQueued.ReadOnly = true;
            this.clQueued.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clQueued.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clQueued.Width = 110;
            // 
            // clStatus
            // 
            this.clStatus.HeaderText = "Status";
            this.clStatus.Name = "clStatus";
            this.clStatus.ReadOnly = true;
            this.clStatus.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clStatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // contextMenuQItemActions
            // 
            this.contextMenuQItemActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemViewDetails,
            this.toolStripSeparator1,
            this.menuItemRemove});
            this.contextMenuQItemActions.Name = "contextMenuQItemActions";
            this.contextMenuQItemActions.Size = new System.Drawing.Size(154, 76);
            // 
            // menuItemViewDetails
            // 
            this.menuItemViewDetails.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.menuItemViewDetails.Name = "menuItemViewDetails";
            this.menuItemViewDetails.Size = new System.Drawing.Size(153, 22);
            this.menuItemViewDetails.Text = "View Details";
            this.menuItemViewDetails.Click += new System.EventHandler(this.menuItemViewDetails_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(150, 6);
            // 
            // menuItemRemove
            // 
            this.menuItemRemove.Name = "menuItemRemove";
            this.menuItemRemove.Size = new System.Drawing.Size(153, 22);
            this.menuItemRemove.Text = "Remove";
            this.menuItemRemove.Click += new System.EventHandler(this.menuItemRemove_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(405, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Offline";
            // 
            // queueToolbar
            // 
            this.queueToolbar.AllowMerge = false;
            this.queueToolbar.AutoSize = false;
            this.queueToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonRefresh,
            this.buttonRemove});
            this.queueToolbar.Location = new System.Drawing.Point(0, 0);
            this.queueToolbar.Name = "queueToolbar";
            this.queueToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.queueToolbar.Size = new System.Drawing.Size(496, 25);
            this.queueToolbar.TabIndex = 2;
            this.queueToolbar.Text = "toolStrip1";
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("buttonRefresh.Image")));
            this.buttonRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(23, 22);
            this.buttonRefresh.Text = "buttonRefresh";
            this.buttonRefresh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonRefresh.ToolTipText = "Refresh";
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRemove.Image = ((System.Drawing.Image)(resources.GetObject("buttonRemove.Image")));
            this.buttonRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(23, 22);
            this.buttonRemove.Text = "Cancel selected job(s)";
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // queuedItemsBox
            // 
            this.queuedItemsBox.Controls.Add(this.dgvQueue);
            this.queuedItemsBox.Location = new System.Drawing.Point(4, 28);
            this.queuedItemsBox.Name = "queuedItemsBox";
            this.queuedItemsBox.Size = new System.Drawing.Size(488, 166);
            this.queuedItemsBox.TabIndex = 3;
            this.queuedItemsBox.TabStop = false;
            this.queuedItemsBox.Text = "Queued Items";
            // 
            // pictureOffline
            // 
            this.pictureOffline.ErrorImage = ((System.Drawing.Image)(resources.GetObject("pictureOffline.ErrorImage")));
            this.pictureOffline.Image = ((System.Drawing.Image)(resources.GetObject("pictureOffline.Image")));
            this.pictureOffline.Location = new System.Drawing.Point(464, 3);
            this.pictureOffline.Name = "pictureOffline";
            this.pictureOffline.Size = new System.Drawing.Size(20, 19);
            this.pictureOffline.TabIndex = 1;
            this.pictureOffline.TabStop = false;
            this.toolTipOffline.SetToolTip(this.pictureOffline, "currently working offline");
            this.pictureOffline.Visible = false;
            // 
            // pictureOnline
            // 
            this.pictureOnline.AccessibleDescription = "currently working online";
            this.pictureOnline.AccessibleName = "online";
            this.pictureOnline.ErrorImage = ((System.Drawing.Image)(resources.GetObject("pictureOnline.ErrorImage")));
            this.pictureOnline.Image = ((System.Drawing.Image)(resources.GetObject("pictureOnline.Image")));
            this.pictureOnline.Location = new System.Drawing.Point(464, 3);
            this.pictureOnline.Name = "pictureOnline";
            this.pictureOnline.Size = new System.Drawing.Size(20, 19);
            this.pictureOnline.TabIndex = 4;
            this.pictureOnline.TabStop = false;
            this.tooltipOnline.SetToolTip(this.pictureOnline, "currenty working online");
            // 
            // timer
            // 
            this.timer.Enabled = true;
            // 
            // QueueForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(496, 198);
            this.Controls.Add(this.pictureOnline);
            this.Controls.Add(this.pictureOffline);
            this.Controls.Add(this.queuedItemsBox);
            this.Controls.Add(this.queueToolbar);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = global::Qualemex.Properties.Resources.systray_icon_normal;
            this.MaximizeBox = false;
            this.Name = "QueueForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Queue Manager";
            ((System.ComponentModel.ISupportInitialize)(this.dgvQueue)).EndInit();
            this.contextMenuQItemActions.ResumeLayout(false);
            this.queueToolbar.ResumeLayout(false);
            this.queueToolbar.PerformLayout();
            this.queuedItemsBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureOffline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureOnline)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
