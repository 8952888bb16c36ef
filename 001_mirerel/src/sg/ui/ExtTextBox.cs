/*
 * Builds an input box from a Panel that hosts a borderless TextBox and a Label used as a
 * watermark, with an optional caption painted to the left. CalSize places both child controls from
 * the panel size and `_fieldLabelWidth`, and runs at construction, at InitLayout and on every
 * resize. OnPaint draws four separately coloured 1-pixel sides and, when FieldLabelWidth is above
 * zero, the FieldText caption and a separator line. The watermark hides when the input gains focus
 * or Text is set non-empty, and reappears on leaving an empty input. Text, ForeColor, Multiline
 * and WaterText forward to the child controls, while FieldText and FieldLabelWidth only store
 * values picked up by the next layout or paint.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace sg.ui
{
    public class ExtTextBox : Panel
    {
        

        /// <summary>
        /// Watermark label; it is disabled so it draws in the disabled style and receives no mouse
        /// input.
        /// </summary>
        public Label lb = new Label();
        public TextBox input = new TextBox();
        private string _fieldText = "";
        private int _fieldLabelWidth = 0;

        public ExtTextBox()
        {
            InitializeComponent();
            // The 3-pixel padding matches the 3- and 6-pixel offsets used in CalSize.
            this.Padding = new Padding(3);

            lb.Enabled = false;
            this.BackColor = Color.White;
            // Copies the panel colour once, so later BackColor changes do not reach the label.
            lb.BackColor = this.BackColor;
            lb.AutoSize = true;
            this.Controls.Add(lb);

            input.BorderStyle = BorderStyle.None;

            input.Left = _fieldLabelWidth;

            // These handlers toggle the watermark's visibility as focus moves.
            input.Enter += new EventHandler(input_Enter);
            input.Leave += new EventHandler(input_Leave);

            this.Controls.Add(input);

            CalSize();
        }

        /// <summary>
        /// Example: with the panel at 200x30, a 20-pixel single-line input and width 60, the input
        /// goes to Left 60, Top 5, Width 134 and Height 24. Top uses the input height read before
        /// Height is reassigned.
        /// </summary>
        private void CalSize()
        {
            if (input.Multiline)
                input.Top = 3;
            else
                input.Top = (this.Height - input.Height) / 2;

            input.Left = _fieldLabelWidth;
            input.Height = this.Height - 6;
            input.Width = this.Width - _fieldLabelWidth - 6;

            // The label always starts 3 pixels in, regardless of `_fieldLabelWidth`, and is
            // vertically centred on its current height.
            lb.Left = 3;
            lb.Top = (this.Height - lb.Height) / 2;
            lb.Width = _fieldLabelWidth;
            lb.Height = this.Height - 6;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            CalSize();
        }

        protected override void InitLayout()
        {
            base.InitLayout();
            this.Padding = new Padding(3, 3, 3, 3);
            CalSize();

            // The borderless input takes the panel background so it blends into it.
            input.BackColor = this.BackColor;
            input.ForeColor = this.ForeColor;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);


            // Each side is drawn 1 pixel wide in its own colour around the full client rectangle.
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, LeftBorderColor, 1, ButtonBorderStyle.Solid,
                                        TopBorderColor, 1, ButtonBorderStyle.Solid,
                                        RightBorderColor, 1, ButtonBorderStyle.Solid,
                                        BottomBorderColor, 1, ButtonBorderStyle.Solid);

            if (_fieldLabelWidth > 0)
            {
                const int pad = 3;
                //I wish there was a more elegant way to get this
                int midHeight = (this.Height - 20) / 2;
                // Example: at Height 30 the caption is drawn at y = (30-20)/2 = 5, 3 pixels from
                // the left.
                e.Graphics.DrawString(_fieldText, this.Font, Brushes.DimGray, pad, midHeight);
                // The separator sits 4 pixels left of the input's left edge, e.g. x = 56 for width
                // 60, and spans the full height.
                e.Graphics.DrawLine(Pens.Gainsboro, _fieldLabelWidth - 4, 0, _fieldLabelWidth - 4, this.Height);

            }
        }

        /// <summary>
        /// Stores nothing on the panel; the colour lives only on the inner TextBox.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return input.ForeColor;
            }
            set
            {
                input.ForeColor = value;
            }
        }

        /// <summary>
        /// Brings the watermark back only when nothing was typed.
        /// </summary>
        void input_Leave(object sender, EventArgs e)
        {
            if (input.Text == string.Empty)
                lb.Visible = true;
        }

        void input_Enter(object sender, EventArgs e)
        {
            lb.Visible = false;
        }

        /// <summary>
        /// 边框颜色
        /// </summary>
        [CategoryAttribute("边框"), Description("上边框颜色")]
        public Color TopBorderColor { get; set; }

        /// <summary>
        /// 边框颜色
        /// </summary>
        [CategoryAttribute("边框"), Description("下边框颜色")]
        public Color BottomBorderColor { get; set; }

        /// <summary>
        /// 边框颜色
        /// </summary>
        [CategoryAttribute("边框"), Description("左边框颜色")]
        public Color LeftBorderColor { get; set; }

        /// <summary>
        /// 边框颜色
        /// </summary>
        [CategoryAttribute("边框"), Description("保边框颜色")]
        public Color RightBorderColor { get; set; }

        /// <summary>
        /// 内容属性
        /// </summary>
        [CategoryAttribute("扩展"), Description("内容")]
        public override string Text
        {
            get
            {
                return input.Text;
            }
            // Setting an empty string shows the watermark even if the input has focus.
            set
            {
                if (value != string.Empty)
                    lb.Visible = false;
                else
                    lb.Visible = true;
                input.Text = value;
            }
        }

        /// <summary>
        /// 提示内容
        /// </summary>
        [Category("扩展")]
        [System.ComponentModel.Description("显示的水印提示信息")]
        public string WaterText
        {
            get
            {
                return lb.Text;
            }
            set
            {
                // The watermark text is held by the label itself.
                lb.Text = value;
            }
        }

        /// <summary>
        /// 是否可以多行
        /// </summary>
        [Category("扩展")]
        [System.ComponentModel.Description("多行文本")]
        public bool Multiline
        {
            get { return input.Multiline; }
            // Changing this does not rerun CalSize, so Top and Height follow only at the next
            // resize or layout.
            set { input.Multiline = value; }
        }

        /// <summary>
        /// 在control 左侧显示的标签
        /// </summary>
        [Category("扩展")]
        [System.ComponentModel.Description("显示在控件左侧的提示文本")]
        public string FieldText
        {
            get { return _fieldText; }
            set
            {
                // No repaint is requested, so the new caption shows at the next paint.
                _fieldText = value;
            }
        }


        /// <summary>
        /// 提示文本长度
        /// </summary>
        [CategoryAttribute("扩展"), Description("提示文本长度")]
        public int FieldLabelWidth
        {
            get { return _fieldLabelWidth; }
            set
            {
                // Neither relayout nor repaint runs here, so the input moves only when CalSize
                // next runs.
                _fieldLabelWidth = value;
            }
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container if one exists, then lets Panel dispose the child
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
