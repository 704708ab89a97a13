namespace Qualemex.Clipping {
    partial class ScreenshotToolbar {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.controlsToolstrip = new System.Windows.Forms.ToolStrip();
            this.btnSaveToQualemex = new System.Windows.Forms.ToolStripButton();
            this.btnSaveToClipboard = new System.Windows.Forms.ToolStripButton();
            this.btnSaveToFile = new System.Windows.Forms.ToolStripButton();
            this.lbRectSize = new System.Windows.Forms.ToolStripLabel();
            this.btnRetake = new System.Windows.Forms.ToolStripButton();
            this.btnCancel = new System.Windows.Forms.ToolStripButton();
            this.controlsToolstrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlsToolstrip
            // 
            this.controlsToolstrip.AutoSize = false;
            this.controlsToolstrip.BackColor = System.Drawing.Color.White;
            this.controlsToolstrip.Dock = System.Windows.Forms.DockStyle.None;
            this.controlsToolstrip.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.controlsToolstrip.GripMargin = new System.Windows.Forms.Padding(0);
            this.controlsToolstrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.controlsToolstrip.ImageScalingSize = new System.Drawing.Size(27, 25);
            this.controlsToolstrip.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.controlsToolstrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSaveToQualemex,
            this.btnSaveToClipboard,
            this.btnSaveToFile,
            this.lbRectSize,
            this.btnRetake,
            this.btnCancel});
            this.controlsToolstrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.controlsToolstrip.Location = new System.Drawing.Point(1, 1);
            this.controlsToolstrip.Name = "controlsToolstrip";
            this.controlsToolstrip.Size = new System.Drawing.Size(348, 38);
            this.controlsToolstrip.TabIndex = 0;
            this.controlsToolstrip.Text = "toolStrip1";
            // 
            // btnSaveToQualemex
            // 
            this.btnSaveToQualemex.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSaveToQualemex.Image = global::Qualemex.Properties.Resources.Icon_upload_qualemex;
            this.btnSaveToQualemex.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSaveToQualemex.Margin = new System.Windows.Forms.Padding(6, 1, 0, 2);
            this.btnSaveToQualemex.Name = "btnSaveToQualemex";
            this.btnSaveToQualemex.Size = new System.Drawing.Size(31, 35);
            this.btnSaveToQualemex.Text = "toolStripButton1";
            // 
            // btnSaveToClipboard
            // 
            this.btnSaveToClipboard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSaveToClipboard.Image = global::Qualemex.Properties.Resources.Icon_ClipBoard;
            this.btnSaveToClipboard.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSaveToClipboard.Name = "btnSaveToClipboard";
            this.btnSaveToClipboard.Size = new System.Drawing.Size(31, 35);
            this.btnSaveToClipboard.Text = "toolStripButton2";
            // 
            // btnSaveToFile
            // 
            this.btnSaveToFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSaveToFile.Image = global::Qualemex.Properties.Resources.Icon_save;
            this.btnSaveToFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSaveToFile.Name = "btnSaveToFile";
            this.btnSaveToFile.Size = new System.Drawing.Size(31, 35);
            this.btnSaveToFile.Text = "toolStripButton3";
            // 
            // lbRectSize
            // 
            this.lbRectSize.AutoSize = false;
            this.lbRectSize.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            this.lbRectSize.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.lbRectSize.Name = "lbRectSize";
            this.lbRectSize.Size = new System.Drawing.Size(180, 37);
            this.lbRectSize.Text = "1000 x 1000";
            this.lbRectSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnRetake
            // 
            this.btnRetake.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRetake.Image = global::Qualemex.Properties.Resources.Icon_refresh;
            this.btnRetake.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRetake.Name = "btnRetake";
            this.btnRetake.Size = new System.Drawing.Size(31, 35);
            this.btnRetake.Text = "toolStripButton4";
            // 
            // btnCancel
            // 
            this.btnCancel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCancel.Image = global::Qualemex.Properties.Resources.Icon_close;
            this.btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(31, 35);
            this.btnCancel.Text = "toolStripButton5";
            // 
            // ScreenshotToolbar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gray;
            this.Controls.Add(this.controlsToolstrip);
            this.MaximumSize = new System.Drawing.Size(350, 40);
            this.MinimumSize = new System.Drawing.Size(350, 40);
            this.Name = "ScreenshotToolbar";
            this.Size = new System.Drawing.Size(350, 40);
            this.controlsToolstrip.ResumeLayout(false);
            this.controlsToolstrip.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ToolStrip controlsToolstrip;
        private System.Windows.Forms.ToolStripButton btnSaveToQualemex;
        private System.Windows.Forms.ToolStripButton btnSaveToClipboard;
        private System.Windows.Forms.ToolStripButton btnSaveToFile;
        private System.Windows.Forms.ToolStripLabel lbRectSize;
        private System.Windows.Forms.ToolStripButton btnRetake;
        private System.Windows.Forms.ToolStripButton btnCancel;
    }
}
