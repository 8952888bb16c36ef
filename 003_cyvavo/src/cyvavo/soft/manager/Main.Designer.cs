namespace cyvavo.soft.manager
{
    partial class Main
    {
        private System.ComponentModel.IContainer components = null;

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
            this.toolbarPanel = new sg.ui.ExtPanel();
            this.txtName = new System.Windows.Forms.Label();
            this.txtState = new System.Windows.Forms.Label();
            this.lstRequests = new System.Windows.Forms.ListBox();
            this.toolbarPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolbarPanel
            // 
            this.toolbarPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolbarPanel.BorderBottom = 1;
            this.toolbarPanel.BorderBottomColor = System.Drawing.Color.Empty;
            this.toolbarPanel.BorderColor = System.Drawing.Color.Gainsboro;
            this.toolbarPanel.Controls.Add(this.txtName);
            this.toolbarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbarPanel.Name = "toolbarPanel";
            this.toolbarPanel.Padding = new System.Windows.Forms.Padding(11);
            this.toolbarPanel.Size = new System.Drawing.Size(640, 50);
            // 
            // txtName
            // 
            this.txtName.AutoSize = true;
            this.txtName.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtName.Location = new System.Drawing.Point(14, 16);
            this.txtName.Name = "txtName";
            this.txtName.Text = "示例C3Lite 服务";
            // 
            // txtState
            // 
            this.txtState.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtState.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txtState.Name = "txtState";
            this.txtState.Padding = new System.Windows.Forms.Padding(11, 0, 0, 0);
            this.txtState.Size = new System.Drawing.Size(640, 36);
            this.txtState.Text = "正在启动服务...";
            this.txtState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lstRequests
            // 
            this.lstRequests.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lstRequests.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstRequests.Name = "lstRequests";
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(640, 400);
            this.Controls.Add(this.lstRequests);
            this.Controls.Add(this.txtState);
            this.Controls.Add(this.toolbarPanel);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "示例C3Lite-服务";
            this.Load += new System.EventHandler(this.Main_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Main_FormClosed);
            this.toolbarPanel.ResumeLayout(false);
            this.toolbarPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private sg.ui.ExtPanel toolbarPanel;
        private System.Windows.Forms.Label txtName;
        private System.Windows.Forms.Label txtState;
        private System.Windows.Forms.ListBox lstRequests;
    }
}
