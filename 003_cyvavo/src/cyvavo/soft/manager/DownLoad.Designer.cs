namespace cyvavo.soft.manager
{
    partial class DownLoad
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownLoad));
            this.toolbarPanel = new sg.ui.ExtPanel();
            this.txtBrimevoContact = new System.Windows.Forms.LinkLabel();
            this.txtName = new System.Windows.Forms.Label();
            this.StartPanel = new System.Windows.Forms.Panel();
            this.linkJalteto = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.txtTips0 = new System.Windows.Forms.Label();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.txtTips3 = new System.Windows.Forms.Label();
            this.txtTips2 = new System.Windows.Forms.Label();
            this.txtTips1 = new System.Windows.Forms.Label();
            this.CompanyType = new sg.ui.ExtTextBox();
            this.ContactWay = new sg.ui.ExtTextBox();
            this.CompanyName = new sg.ui.ExtTextBox();
            this.InstallPanel = new System.Windows.Forms.Panel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.txtViewErrorLog = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.txtTip = new System.Windows.Forms.Label();
            this.proBar = new System.Windows.Forms.ProgressBar();
            this.toolbarPanel.SuspendLayout();
            this.StartPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.InstallPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolbarPanel
            // 
            this.toolbarPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolbarPanel.BorderBottom = 0;
            this.toolbarPanel.BorderBottomColor = System.Drawing.Color.Empty;
            this.toolbarPanel.BorderColor = System.Drawing.Color.Gainsboro;
            this.toolbarPanel.BorderLeft = 1;
            this.toolbarPanel.BorderRight = 0;
            this.toolbarPanel.BorderTop = 1;
            this.toolbarPanel.Controls.Add(this.txtBrimevoContact);
            this.toolbarPanel.Controls.Add(this.txtName);
            this.toolbarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbarPanel.Location = new System.Drawing.Point(0, 0);
            this.toolbarPanel.Name = "toolbarPanel";
            this.toolbarPanel.Padding = new System.Windows.Forms.Padding(11);
            this.toolbarPanel.Size = new System.Drawing.Size(764, 50);
            this.toolbarPanel.TabIndex = 11;
            // 
            // txtBrimevoContact
            // 
            this.txtBrimevoContact.AutoSize = true;
            this.txtBrimevoContact.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtBrimevoContact.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txtBrimevoContact.LinkColor = System.Drawing.Color.SteelBlue;
            this.txtBrimevoContact.Location = new System.Drawing.Point(514, 17);
            this.txtBrimevoContact.Name = "txtBrimevoContact";
            this.txtBrimevoContact.Size = new System.Drawing.Size(236, 17);
            this.txtBrimevoContact.TabIndex = 7;
            this.txtBrimevoContact.TabStop = true;
            this.txtBrimevoContact.Text = "TEL：021-00000000  QQ：10000000 ";
            this.txtBrimevoContact.Click += new System.EventHandler(this.OnShowServiceQQ);
            // 
            // txtName
            // 
            this.txtName.AutoSize = true;
            this.txtName.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtName.ForeColor = System.Drawing.Color.SteelBlue;
            this.txtName.Location = new System.Drawing.Point(14, 17);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(116, 17);
            this.txtName.TabIndex = 6;
            this.txtName.Text = "程序下载与环境配置";
            // 
            // StartPanel
            // 
            this.StartPanel.Controls.Add(this.linkJalteto);
            this.StartPanel.Controls.Add(this.label3);
            this.StartPanel.Controls.Add(this.pictureBox2);
            this.StartPanel.Controls.Add(this.txtTips0);
            this.StartPanel.Controls.Add(this.btnConfirm);
            this.StartPanel.Controls.Add(this.txtTips3);
            this.StartPanel.Controls.Add(this.txtTips2);
            this.StartPanel.Controls.Add(this.txtTips1);
            this.StartPanel.Controls.Add(this.CompanyType);
            this.StartPanel.Controls.Add(this.ContactWay);
            this.StartPanel.Controls.Add(this.CompanyName);
            this.StartPanel.Location = new System.Drawing.Point(0, 50);
            this.StartPanel.Name = "StartPanel";
            this.StartPanel.Size = new System.Drawing.Size(762, 370);
            this.StartPanel.TabIndex = 15;
            // 
            // linkJalteto
            // 
            this.linkJalteto.AutoSize = true;
            this.linkJalteto.DisabledLinkColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.linkJalteto.ForeColor = System.Drawing.Color.Gray;
            this.linkJalteto.LinkColor = System.Drawing.Color.Gray;
            this.linkJalteto.Location = new System.Drawing.Point(296, 328);
            this.linkJalteto.Name = "linkJalteto";
            this.linkJalteto.Size = new System.Drawing.Size(170, 17);
            this.linkJalteto.TabIndex = 33;
            this.linkJalteto.TabStop = true;
            this.linkJalteto.Text = "https://www.jalteto.example";
            this.linkJalteto.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkToJalteto);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.Gray;
            this.label3.Location = new System.Drawing.Point(263, 304);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(237, 17);
            this.label3.TabIndex = 32;
            this.label3.Text = "Copyright © 2021 示例科技保留所有权利";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = cyvavo.soft.manager.Properties.Resources.logo1;
            this.pictureBox2.Location = new System.Drawing.Point(281, 25);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(202, 37);
            this.pictureBox2.TabIndex = 28;
            this.pictureBox2.TabStop = false;
            // 
            // txtTips0
            // 
            this.txtTips0.AutoSize = true;
            this.txtTips0.ForeColor = System.Drawing.Color.Tomato;
            this.txtTips0.Location = new System.Drawing.Point(113, 80);
            this.txtTips0.Name = "txtTips0";
            this.txtTips0.Size = new System.Drawing.Size(512, 17);
            this.txtTips0.TabIndex = 26;
            this.txtTips0.Text = "请填写您的基本信息，以便我们提供更好的服务（若信息不真实，示例有权终止您的体验资格）";
            // 
            // btnConfirm
            // 
            this.btnConfirm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnConfirm.BackColor = System.Drawing.Color.Coral;
            this.btnConfirm.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.btnConfirm.FlatAppearance.BorderSize = 0;
            this.btnConfirm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnConfirm.ForeColor = System.Drawing.Color.White;
            this.btnConfirm.Location = new System.Drawing.Point(280, 251);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(200, 36);
            this.btnConfirm.TabIndex = 25;
            this.btnConfirm.Text = "安装示例化学进销存(C3Lite)";
            this.btnConfirm.UseVisualStyleBackColor = false;
            this.btnConfirm.Click += new System.EventHandler(this.OnConfirmInstall);
            // 
            // txtTips3
            // 
            this.txtTips3.AutoSize = true;
            this.txtTips3.Location = new System.Drawing.Point(113, 215);
            this.txtTips3.Name = "txtTips3";
            this.txtTips3.Size = new System.Drawing.Size(80, 17);
            this.txtTips3.TabIndex = 6;
            this.txtTips3.Text = "企业所属类型";
            // 
            // txtTips2
            // 
            this.txtTips2.AutoSize = true;
            this.txtTips2.Location = new System.Drawing.Point(113, 168);
            this.txtTips2.Name = "txtTips2";
            this.txtTips2.Size = new System.Drawing.Size(104, 17);
            this.txtTips2.TabIndex = 5;
            this.txtTips2.Text = "联系电话（必填）";
            // 
            // txtTips1
            // 
            this.txtTips1.AutoSize = true;
            this.txtTips1.Location = new System.Drawing.Point(113, 119);
            this.txtTips1.Name = "txtTips1";
            this.txtTips1.Size = new System.Drawing.Size(104, 17);
            this.txtTips1.TabIndex = 4;
            this.txtTips1.Text = "企业名称（必填）";
            // 
            // CompanyType
            // 
            this.CompanyType.BackColor = System.Drawing.Color.White;
            this.CompanyType.BottomBorderColor = System.Drawing.Color.Gainsboro;
            this.CompanyType.FieldLabelWidth = 0;
            this.CompanyType.FieldText = "";
            this.CompanyType.LeftBorderColor = System.Drawing.Color.Empty;
            this.CompanyType.Location = new System.Drawing.Point(282, 212);
            this.CompanyType.Multiline = false;
            this.CompanyType.Name = "CompanyType";
            this.CompanyType.Padding = new System.Windows.Forms.Padding(3);
            this.CompanyType.RightBorderColor = System.Drawing.Color.Empty;
            this.CompanyType.Size = new System.Drawing.Size(348, 23);
            this.CompanyType.TabIndex = 2;
            this.CompanyType.TopBorderColor = System.Drawing.Color.Empty;
            this.CompanyType.WaterText = "";
            // 
            // ContactWay
            // 
            this.ContactWay.BackColor = System.Drawing.Color.White;
            this.ContactWay.BottomBorderColor = System.Drawing.Color.Gainsboro;
            this.ContactWay.FieldLabelWidth = 0;
            this.ContactWay.FieldText = "";
            this.ContactWay.LeftBorderColor = System.Drawing.Color.Empty;
            this.ContactWay.Location = new System.Drawing.Point(282, 165);
            this.ContactWay.Multiline = false;
            this.ContactWay.Name = "ContactWay";
            this.ContactWay.Padding = new System.Windows.Forms.Padding(3);
            this.ContactWay.RightBorderColor = System.Drawing.Color.Empty;
            this.ContactWay.Size = new System.Drawing.Size(348, 23);
            this.ContactWay.TabIndex = 1;
            this.ContactWay.TopBorderColor = System.Drawing.Color.Empty;
            this.ContactWay.WaterText = "";
            // 
            // CompanyName
            // 
            this.CompanyName.BackColor = System.Drawing.Color.White;
            this.CompanyName.BottomBorderColor = System.Drawing.Color.Gainsboro;
            this.CompanyName.FieldLabelWidth = 0;
            this.CompanyName.FieldText = "";
            this.CompanyName.LeftBorderColor = System.Drawing.Color.Empty;
            this.CompanyName.Location = new System.Drawing.Point(282, 116);
            this.CompanyName.Multiline = false;
            this.CompanyName.Name = "CompanyName";
            this.CompanyName.Padding = new System.Windows.Forms.Padding(3);
            this.CompanyName.RightBorderColor = System.Drawing.Color.Empty;
            this.CompanyName.Size = new System.Drawing.Size(348, 23);
            this.CompanyName.TabIndex = 0;
            this.CompanyName.TopBorderColor = System.Drawing.Color.Empty;
            this.CompanyName.WaterText = "";
            // 
            // InstallPanel
            // 
            this.InstallPanel.Controls.Add(this.linkLabel1);
            this.InstallPanel.Controls.Add(this.txtViewErrorLog);
            this.InstallPanel.Controls.Add(this.label2);
            this.InstallPanel.Controls.Add(this.pictureBox1);
            this.InstallPanel.Controls.Add(this.txtTip);
            this.InstallPanel.Controls.Add(this.proBar);
            this.InstallPanel.Location = new System.Drawing.Point(0, 50);
            this.InstallPanel.Name = "InstallPanel";
            this.InstallPanel.Size = new System.Drawing.Size(760, 370);
            this.InstallPanel.TabIndex = 17;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.DisabledLinkColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.linkLabel1.ForeColor = System.Drawing.Color.Gray;
            this.linkLabel1.LinkColor = System.Drawing.Color.Gray;
            this.linkLabel1.Location = new System.Drawing.Point(295, 300);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(170, 17);
            this.linkLabel1.TabIndex = 22;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "https://www.jalteto.example";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkToJalteto);
            // 
            // txtViewErrorLog
            // 
            this.txtViewErrorLog.AutoSize = true;
            this.txtViewErrorLog.LinkColor = System.Drawing.Color.Red;
            this.txtViewErrorLog.Location = new System.Drawing.Point(597, 120);
            this.txtViewErrorLog.Name = "txtViewErrorLog";
            this.txtViewErrorLog.Size = new System.Drawing.Size(80, 17);
            this.txtViewErrorLog.TabIndex = 21;
            this.txtViewErrorLog.TabStop = true;
            this.txtViewErrorLog.Text = "查看安装日志";
            this.txtViewErrorLog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnShowError);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.Gray;
            this.label2.Location = new System.Drawing.Point(262, 274);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(237, 17);
            this.label2.TabIndex = 20;
            this.label2.Text = "Copyright © 2021 示例科技保留所有权利";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = cyvavo.soft.manager.Properties.Resources.logo1;
            this.pictureBox1.Location = new System.Drawing.Point(279, 67);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(202, 37);
            this.pictureBox1.TabIndex = 19;
            this.pictureBox1.TabStop = false;
            // 
            // txtTip
            // 
            this.txtTip.AutoSize = true;
            this.txtTip.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtTip.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txtTip.Location = new System.Drawing.Point(276, 206);
            this.txtTip.Name = "txtTip";
            this.txtTip.Size = new System.Drawing.Size(189, 19);
            this.txtTip.TabIndex = 17;
            this.txtTip.Text = "正在检查环境设置，请稍等...";
            this.txtTip.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // proBar
            // 
            this.proBar.Location = new System.Drawing.Point(80, 150);
            this.proBar.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.proBar.Name = "proBar";
            this.proBar.Size = new System.Drawing.Size(600, 22);
            this.proBar.TabIndex = 18;
            // 
            // DownLoad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(764, 421);
            this.Controls.Add(this.toolbarPanel);
            this.Controls.Add(this.StartPanel);
            this.Controls.Add(this.InstallPanel);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownLoad";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "示例C3Lite-安装与部署";
            this.Load += new System.EventHandler(this.DownLoad_Load);
            this.toolbarPanel.ResumeLayout(false);
            this.toolbarPanel.PerformLayout();
            this.StartPanel.ResumeLayout(false);
            this.StartPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.InstallPanel.ResumeLayout(false);
            this.InstallPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        private sg.ui.ExtPanel toolbarPanel;
        private System.Windows.Forms.Label txtName;
        private System.Windows.Forms.Panel StartPanel;
        private sg.ui.ExtTextBox CompanyName;
        private sg.ui.ExtTextBox CompanyType;
        private sg.ui.ExtTextBox ContactWay;
        private System.Windows.Forms.Label txtTips3;
        private System.Windows.Forms.Label txtTips2;
        private System.Windows.Forms.Label txtTips1;
        private System.Windows.Forms.Button btnConfirm;
        private System.Windows.Forms.Label txtTips0;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Panel InstallPanel;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.LinkLabel txtViewErrorLog;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label txtTip;
        private System.Windows.Forms.ProgressBar proBar;
        private System.Windows.Forms.LinkLabel linkJalteto;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel txtBrimevoContact;
    }
}
