/*
 * Hosts a borderless Form inside a panel that floats on another form. The panel has a 30-pixel
 * title bar for dragging, a minimize button that parks it near the form's bottom, and a maximize
 * button that toggles between the form's size and the size captured at load. Closing removes the
 * control named "ms_tool_panel" from the containing form. The isMin flag links minimize, title-bar
 * hover and focus loss.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using sg.ui;
using mirerel.ext_controls.Properties;
namespace mirerel.ext_controls
{
    public class ToolPanel : UserControl
    {
        /// <summary>
        /// Size recorded in OnLoad, to which OnMax restores.
        /// </summary>
        private int _width;
        private int _height;
        /// <summary>
        /// Cursor screen position at the last drag step; each move shifts the panel by the
        /// difference.
        /// </summary>
        private Point pt;
        /// <summary>
        /// When true, maximize always restores the loaded size instead of filling the form.
        /// </summary>
        public bool LockSize = false;
        private ExtPanel bodyPanel;
        private ExtPanel contentPanel;
        private ExtPanel toolTopPanel;
        private ExtButton btnClose;
        private ExtButton btnMin;
        private Label lbToolTitle;
        private ExtButton btnMax;

        public string ToolTitle
        {
            set
            {
                lbToolTitle.Text = value;
            }
        }

        public Form ToolContent
        {
            get
            {
                
                // Requires a hosted form: an empty contentPanel makes the index throw, and a
                // non-Form first control fails the cast.
                return (Form)contentPanel.Controls[0];
            }
            set
            {
                contentPanel.Controls.Clear();
                // A Form can be added as a child control only once TopLevel is false.
                value.TopLevel = false;
                value.Dock = DockStyle.Fill;
                value.FormBorderStyle = FormBorderStyle.None;
                value.FormClosed += new FormClosedEventHandler(value_FormClosed);
                contentPanel.Controls.Add(value);
                value.Show();
            }
        }

        void value_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 居中显示
        /// </summary>
        public void ShowCenter()
        {
            // Centers on the containing form's outer Width and Height.
            this.Left = (this.FindForm().Width - this.Width) / 2;
            this.Top = (this.FindForm().Height - this.Height) / 2;
            this.BringToFront();
            this.Show();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _width = this.Width;
            _height = this.Height;
        }

        public void Close()
        {
            try
            {
                // Removes by name, so it acts on whichever control is named "ms_tool_panel"; any
                // failure, such as no containing form, is ignored.
                Control c = this.FindForm().Controls["ms_tool_panel"];
                if(c!=null)
                    this.FindForm().Controls.Remove(c);
            }
            catch
            {
            }
        }
        private bool isMin = false;
        private bool isDrag = false;
        #region 构造函数
        private IContainer components = null;
        public ToolPanel()
        {
            InitializeComponent();
            this.toolTopPanel.MouseDown += new MouseEventHandler(toolTopPanel_MouseDown);
            this.toolTopPanel.MouseMove += new MouseEventHandler(toolTopPanel_MouseMove);
            this.toolTopPanel.MouseUp += new MouseEventHandler(toolTopPanel_MouseUp);
            this.btnClose.Click += new EventHandler(btnClose_Click);
            this.toolTopPanel.MouseHover += new EventHandler(toolTopPanel_MouseHover);
            this.LostFocus += new EventHandler(ToolPanel_LostFocus);
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
        }

        void ToolPanel_LostFocus(object sender, EventArgs e)
        {
            if (isMin)
            {
                // While minimized, losing focus parks the panel 30 pixels above the form's bottom
                // and centers it horizontally.
                this.Top = this.ParentForm.Height - 30;
                this.Left = (this.ParentForm.Width - this.Width) / 2;
            }
        }

        void toolTopPanel_MouseHover(object sender, EventArgs e)
        {
            if (isMin)
            {
                // Lifts the panel so its bottom sits 2 pixels above the form's bottom edge.
                this.Top = this.ParentForm.Height - this.Height - 2;
                isMin = false;
            }
        }

        void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        void toolTopPanel_MouseUp(object sender, MouseEventArgs e)
        {
            isDrag = false;
        }

        void toolTopPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDrag)
            {
                // Cursor.Position is in screen coordinates, which do not shift as the panel moves.
                int isMoveX = Cursor.Position.X - pt.X;
                int isMoveY = Cursor.Position.Y - pt.Y;
                this.Location = new Point(this.Location.X + isMoveX, this.Location.Y + isMoveY);
                pt = Cursor.Position;
            }
        }

        void toolTopPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a drag; MouseUp ends it.
            if (e.Button == MouseButtons.Left)
            {
                isDrag = true;
                pt = Cursor.Position;
            }
        }
        #endregion

        private void OnMin(object sender, EventArgs e)
        {
            // Places the top 28 pixels above the form's outer height; isMin lets hover and focus
            // loss move it later.
            this.Top = this.ParentForm.Height - 28;
            isMin = true;
        }

        private void OnClose(object sender, EventArgs e)
        {
        }

        private void OnMax(object sender, EventArgs e)
        {
            // Toggle: with a loaded size of 642x382 and a wider form, the first click fills the
            // form. The width is then above 642, so the next click restores 642x382.
            if (this.Width > _width || LockSize)
            {
                this.Width = _width;
                this.Height = _height;
            }
            else
            {
                this.Height = this.ParentForm.Height;
                this.Width = this.ParentForm.Width;
            }
            this.Left = (this.ParentForm.Width - this.Width) / 2;
            this.Top = (this.ParentForm.Height - this.Height) / 2;
            isMin = false;
        }

        private void toolTopPanel_DoubleClick(object sender, EventArgs e)
        {
            OnMax(null, null);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        public void SetBits(Graphics g)
        {
            Rectangle sourceRect = new Rectangle(20, 20, 20, 20);
            Rectangle rect1 = new Rectangle(0, 0, 200, 200);
            Rectangle targetRect = this.ClientRectangle;
            g.SmoothingMode = SmoothingMode.HighSpeed;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            // Draws the shadow2 resource over the client rectangle through ImageDrawRect.DrawRect.
            ImageDrawRect.DrawRect(g, Resources.shadow2, targetRect, Rectangle.FromLTRB(sourceRect.X, sourceRect.Y, sourceRect.Width, sourceRect.Height), 1, 1);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out a white body with a 1-pixel border, a 30-pixel title bar docked at the top
        /// holding the title and three 25-pixel buttons anchored bottom-right, and the content
        /// panel filling the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.bodyPanel = new sg.ui.ExtPanel();
            this.contentPanel = new sg.ui.ExtPanel();
            this.toolTopPanel = new sg.ui.ExtPanel();
            this.btnMax = new sg.ui.ExtButton();
            this.btnClose = new sg.ui.ExtButton();
            this.btnMin = new sg.ui.ExtButton();
            this.lbToolTitle = new System.Windows.Forms.Label();
            this.bodyPanel.SuspendLayout();
            this.toolTopPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bodyPanel
            // 
            this.bodyPanel.BackColor = System.Drawing.Color.White;
            this.bodyPanel.BorderBottom = 1;
            this.bodyPanel.BorderBottomColor = System.Drawing.Color.Empty;
            this.bodyPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(185)))), ((int)(((byte)(211)))));
            this.bodyPanel.BorderLeft = 1;
            this.bodyPanel.BorderRight = 1;
            this.bodyPanel.BorderTop = 1;
            this.bodyPanel.Controls.Add(this.contentPanel);
            this.bodyPanel.Controls.Add(this.toolTopPanel);
            this.bodyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bodyPanel.Location = new System.Drawing.Point(0, 0);
            this.bodyPanel.Name = "bodyPanel";
            this.bodyPanel.Padding = new System.Windows.Forms.Padding(1);
            this.bodyPanel.Size = new System.Drawing.Size(642, 382);
            this.bodyPanel.TabIndex = 0;
            // 
            // contentPanel
            // 
            this.contentPanel.BorderBottom = 0;
            this.contentPanel.BorderBottomColor = System.Drawing.Color.Empty;
            this.contentPanel.BorderColor = System.Drawing.Color.Empty;
            this.contentPanel.BorderLeft = 0;
            this.contentPanel.BorderRight = 0;
            this.contentPanel.BorderTop = 0;
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(1, 31);
            this.contentPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(640, 350);
            this.contentPanel.TabIndex = 6;
            // 
            // toolTopPanel
            // 
            this.toolTopPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(210)))), ((int)(((byte)(240)))));
            this.toolTopPanel.BorderBottom = 0;
            this.toolTopPanel.BorderBottomColor = System.Drawing.Color.Empty;
            this.toolTopPanel.BorderColor = System.Drawing.Color.Empty;
            this.toolTopPanel.BorderLeft = 0;
            this.toolTopPanel.BorderRight = 0;
            this.toolTopPanel.BorderTop = 0;
            this.toolTopPanel.Controls.Add(this.btnMax);
            this.toolTopPanel.Controls.Add(this.btnClose);
            this.toolTopPanel.Controls.Add(this.btnMin);
            this.toolTopPanel.Controls.Add(this.lbToolTitle);
            this.toolTopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolTopPanel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.toolTopPanel.Location = new System.Drawing.Point(1, 1);
            this.toolTopPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.toolTopPanel.Name = "toolTopPanel";
            this.toolTopPanel.Size = new System.Drawing.Size(640, 30);
            this.toolTopPanel.TabIndex = 5;
            this.toolTopPanel.DoubleClick += new System.EventHandler(this.toolTopPanel_DoubleClick);
            // 
            // btnMax
            // 
            this.btnMax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMax.BackColor = System.Drawing.Color.Transparent;
            this.btnMax.FlatAppearance.BorderSize = 0;
            this.btnMax.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMax.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnMax.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMax.Image = global::mirerel.ext_controls.Properties.Resources.btn_max;
            this.btnMax.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMax.Location = new System.Drawing.Point(576, 2);
            this.btnMax.Margin = new System.Windows.Forms.Padding(0);
            this.btnMax.Name = "btnMax";
            this.btnMax.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnMax.Size = new System.Drawing.Size(25, 25);
            this.btnMax.TabIndex = 36;
            this.btnMax.ToolTip = null;
            this.btnMax.UseVisualStyleBackColor = false;
            this.btnMax.Click += new System.EventHandler(this.OnMax);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Image = global::mirerel.ext_controls.Properties.Resources.btn_close;
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnClose.Location = new System.Drawing.Point(605, 2);
            this.btnClose.Margin = new System.Windows.Forms.Padding(0);
            this.btnClose.Name = "btnClose";
            this.btnClose.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnClose.Size = new System.Drawing.Size(25, 25);
            this.btnClose.TabIndex = 35;
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClose.ToolTip = null;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.OnClose);
            // 
            // btnMin
            // 
            this.btnMin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMin.BackColor = System.Drawing.Color.Transparent;
            this.btnMin.FlatAppearance.BorderSize = 0;
            this.btnMin.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMin.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnMin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMin.Image = global::mirerel.ext_controls.Properties.Resources.btn_min;
            this.btnMin.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMin.Location = new System.Drawing.Point(544, 2);
            this.btnMin.Margin = new System.Windows.Forms.Padding(0);
            this.btnMin.Name = "btnMin";
            this.btnMin.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnMin.Size = new System.Drawing.Size(25, 25);
            this.btnMin.TabIndex = 34;
            this.btnMin.ToolTip = null;
            this.btnMin.UseVisualStyleBackColor = false;
            this.btnMin.Click += new System.EventHandler(this.OnMin);
            // 
            // lbToolTitle
            // 
            this.lbToolTitle.AutoSize = true;
            this.lbToolTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbToolTitle.ForeColor = System.Drawing.Color.White;
            this.lbToolTitle.Location = new System.Drawing.Point(13, 6);
            this.lbToolTitle.Name = "lbToolTitle";
            this.lbToolTitle.Size = new System.Drawing.Size(32, 17);
            this.lbToolTitle.TabIndex = 1;
            this.lbToolTitle.Text = "工具";
            // 
            // ToolPanel
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.bodyPanel);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Size = new System.Drawing.Size(642, 382);
            this.bodyPanel.ResumeLayout(false);
            this.toolTopPanel.ResumeLayout(false);
            this.toolTopPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
