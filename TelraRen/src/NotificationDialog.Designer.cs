namespace TelraRen
{
    partial class NotificationDialog
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        ///  true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotificationDialog));
            this.lbMessage = new System.Windows.Forms.Label();
            this.lnkAction = new System.Windows.Forms.LinkLabel();
            this.lbTitle = new System.Windows.Forms.Label();
            this.lnkClose = new System.Windows.Forms.Label();
            this.pbNotification = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbNotification)).BeginInit();
            this.SuspendLayout();
            // 
            // lbMessage
            // 
            this.lbMessage.Location = new System.Drawing.Point(5, 21);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new System.Drawing.Size(232, 50);
            this.lbMessage.TabIndex = 2;
            this.lbMessage.Text = "Cannot access network. The item has been moved to the offline queue.";
            this.lbMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbMessage.Click += new System.EventHandler(this.StartDisposing);
            // 
            // lnkAction
            // 
            this.lnkAction.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lnkAction.Location = new System.Drawing.Point(5, 74);
            this.lnkAction.Name = "lnkAction";
            this.lnkAction.Size = new System.Drawing.Size(232, 33);
            this.lnkAction.TabIndex = 4;
            this.lnkAction.TabStop = true;
            this.lnkAction.Text = "-";
            this.lnkAction.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lnkAction.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkAction_LinkClicked);
            this.lnkAction.Click += new System.EventHandler(this.StartDisposing);
            // 
            // lbTitle
            // 
            this.lbTitle.BackColor = System.Drawing.Color.White;
            this.lbTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbTitle.Location = new System.Drawing.Point(8, 5);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(208, 14);
            this.lbTitle.TabIndex = 5;
            this.lbTitle.Text = "Qualemex";
            this.lbTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lbTitle.Click += new System.EventHandler(this.StartDisposing);
            // 
            // lnkClose
            // 
            this.lnkClose.AutoSize = true;
            this.lnkClose.BackColor = System.Drawing.Color.White;
            this.lnkClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lnkClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lnkClose.Location = new System.Drawing.Point(222, 3);
            this.lnkClose.Name = "lnkClose";
            this.lnkClose.Size = new System.Drawing.Size(13, 15);
            this.lnkClose.TabIndex = 6;
            this.lnkClose.Text = "x";
            this.lnkClose.MouseLeave += new System.EventHandler(this.lnkClose_MouseLeave);
            this.lnkClose.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lnkClose_MouseClick);
            this.lnkClose.MouseEnter += new System.EventHandler(this.lnkClose_MouseEnter);
            // 
            // pbNotification
            // 
            this.pbNotification.Image = ((System.Drawing.Image)(resources.GetObject("pbNotification.Image")));
            this.pbNotification.Location = new System.Drawing.Point(8, 39);
            this.pbNotification.Name = "pbNotification";
            this.pbNotification.Size = new System.Drawing.Size(37, 32);
            this.pbNotification.TabIndex = 7;
            this.pbNotification.TabStop = false;
            this.pbNotification.Visible = false;
            this.pbNotification.Click += new System.EventHandler(this.StartDisposing);
            // 
            // NotificationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(240, 110);
            this.Controls.Add(this.pbNotification);
            this.Controls.Add(this.lnkClose);
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.lbMessage);
            this.Controls.Add(this.lnkAction);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(240, 110);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(240, 110);
            this.Name = "NotificationDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Qualemex";
            this.TopMost = true;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.NotificationDialog_Paint);
            this.Click += new System.EventHandler(this.StartDisposing);
            ((System.ComponentModel.ISupportInitialize)(this.pbNotification)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected System.Windows.Forms.Label lbMessage;
        protected System.Windows.Forms.LinkLabel lnkAction;
        protected System.Windows.Forms.Label lbTitle;
        protected System.Windows.Forms.Label lnkClose;
        protected System.Windows.Forms.PictureBox pbNotification;
    }
}
