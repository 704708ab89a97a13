namespace Qualemex.ErrorsHandling {
    partial class ExceptionSender {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionSender));
            this.lbMessageToUser = new System.Windows.Forms.Label();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnSkip = new System.Windows.Forms.Button();
            this.lbInfo = new System.Windows.Forms.LinkLabel();
            this.tbExceptionInfo = new System.Windows.Forms.TextBox();
            this.pbError = new System.Windows.Forms.PictureBox();
            this.pbProgress = new System.Windows.Forms.PictureBox();
            this.btnRestart = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pbError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgress)).BeginInit();
            this.SuspendLayout();
            // 
            // lbMessageToUser
            // 
            this.lbMessageToUser.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.lbMessageToUser.Location = new System.Drawing.Point(77, 13);
            this.lbMessageToUser.Name = "lbMessageToUser";
            this.lbMessageToUser.Size = new System.Drawing.Size(416, 116);
            this.lbMessageToUser.TabIndex = 2;
            this.lbMessageToUser.Text = resources.GetString("lbMessageToUser.Text");
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(250, 139);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(81, 23);
            this.btnSend.TabIndex = 4;
            this.btnSend.Text = "Send Report";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnSkip
            // 
            this.btnSkip.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnSkip.Location = new System.Drawing.Point(430, 140);
            this.btnSkip.Name = "btnSkip";
            this.btnSkip.Size = new System.Drawing.Size(75, 23);
            this.btnSkip.TabIndex = 5;
            this.btnSkip.Text = "Close";
            this.btnSkip.UseVisualStyleBackColor = true;
            this.btnSkip.Click += new System.EventHandler(this.btnSkip_Click);
            // 
            // lbInfo
            // 
            this.lbInfo.AutoSize = true;
            this.lbInfo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.lbInfo.Location = new System.Drawing.Point(77, 140);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Size = new System.Drawing.Size(92, 14);
            this.lbInfo.TabIndex = 6;
            this.lbInfo.TabStop = true;
            this.lbInfo.Text = "Show Information";
            this.lbInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lbInfo_LinkClicked);
            // 
            // tbExceptionInfo
            // 
            this.tbExceptionInfo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.tbExceptionInfo.Location = new System.Drawing.Point(80, 11);
            this.tbExceptionInfo.Multiline = true;
            this.tbExceptionInfo.Name = "tbExceptionInfo";
            this.tbExceptionInfo.ReadOnly = true;
            this.tbExceptionInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbExceptionInfo.Size = new System.Drawing.Size(423, 115);
            this.tbExceptionInfo.TabIndex = 1;
            this.tbExceptionInfo.Visible = false;
            // 
            // pbError
            // 
            this.pbError.Image = ((System.Drawing.Image)(resources.GetObject("pbError.Image")));
            this.pbError.Location = new System.Drawing.Point(21, 42);
            this.pbError.Name = "pbError";
            this.pbError.Size = new System.Drawing.Size(50, 48);
            this.pbError.TabIndex = 8;
            this.pbError.TabStop = false;
            // 
            // pbProgress
            // 
            this.pbProgress.Image = ((System.Drawing.Image)(resources.GetObject("pbProgress.Image")));
            this.pbProgress.Location = new System.Drawing.Point(205, 132);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(39, 38);
            this.pbProgress.TabIndex = 9;
            this.pbProgress.TabStop = false;
            this.pbProgress.Visible = false;
            // 
            // btnRestart
            // 
            this.btnRestart.Location = new System.Drawing.Point(337, 140);
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Size = new System.Drawing.Size(87, 23);
            this.btnRestart.TabIndex = 10;
            this.btnRestart.Text = "Restart";
            this.btnRestart.UseVisualStyleBackColor = true;
            this.btnRestart.Click += new System.EventHandler(this.btnRestart_Click);
            // 
            // ExceptionSender
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(515, 174);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.pbError);
            this.Controls.Add(this.tbExceptionInfo);
            this.Controls.Add(this.lbInfo);
            this.Controls.Add(this.btnSkip);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.lbMessageToUser);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExceptionSender";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.pbError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lbMessageToUser;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.Button btnSkip;
        private System.Windows.Forms.LinkLabel lbInfo;
        private System.Windows.Forms.TextBox tbExceptionInfo;
        private System.Windows.Forms.PictureBox pbError;
        private System.Windows.Forms.PictureBox pbProgress;
        private System.Windows.Forms.Button btnRestart;
    }
}
