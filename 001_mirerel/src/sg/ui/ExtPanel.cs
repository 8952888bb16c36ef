using System.Windows.Forms;
using System.Drawing;

namespace sg.ui
{
    /// <summary>
    /// Panel that paints a border of its own width on each side, in BorderColor; the bottom side
    /// takes BorderBottomColor unless that is Empty.
    /// </summary>
    public class ExtPanel : Panel
    {
        public int BorderTop { get; set; }
        public int BorderLeft { get; set; }
        public int BorderRight { get; set; }
        public int BorderBottom { get; set; }
        public Color BorderColor { get; set; }
        public Color BorderBottomColor { get; set; }

        public ExtPanel()
        {
            this.ResizeRedraw = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Color bottom = BorderBottomColor.IsEmpty ? BorderColor : BorderBottomColor;
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, BorderColor, BorderLeft, ButtonBorderStyle.Solid,
                                        BorderColor, BorderTop, ButtonBorderStyle.Solid,
                                        BorderColor, BorderRight, ButtonBorderStyle.Solid,
                                        bottom, BorderBottom, ButtonBorderStyle.Solid);
        }
    }
}
