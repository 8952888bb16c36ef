/*
 * Restyles a date picker by handling its window messages so it paints a chosen background colour
 * and a chosen border colour. WndProc fills the background with `_backColor` on erase-background
 * messages. On non-client paint it sends itself erase, print-client and paint messages and marks
 * the message handled. On paint it lets the base picker draw first, then draws the border over the
 * whole window. Both colour setters only store the value and do not request a repaint.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing;

namespace sg.ui
{
    public class ExtDatePicker : DateTimePicker
    {

        /// <summary>
        /// 擦除背景
        /// </summary>
        const int WM_ERASEBKGND = 0x0014;
        //重新绘制自己
        const int WM_NC_PAINT = 0x0085;
        const int WM_PAINT = 0x000F;
        //向自己发重新绘制命令
        const int WM_PRINTCLIENT = 0x0318;

        /// <summary>
        /// Callers pass 0 as lParam, and for erase and print-client the wParam carries a device
        /// context handle.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        private static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, Object lParam);

        /// <summary>
        /// Returns a DC covering the whole window, including the non-client frame; each call here
        /// is paired with ReleaseDC.
        /// </summary>
        [DllImport("user32", EntryPoint = "GetWindowDC")]
        private static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32", EntryPoint = "ReleaseDC")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);


        #region 属性
        private Color _borderColor = SystemColors.ControlDark;
        /// <summary>
        /// 边框色
        /// </summary>
        [CategoryAttribute("外观"), Description("边框色")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        /// <summary>
        /// Declared with `new`, so it hides Control.BackColor: base painting and code holding a
        /// Control reference still see the inherited colour, and only the erase handler reads this
        /// field.
        /// </summary>
        private Color _backColor = Color.WhiteSmoke;
        /// <summary>
        /// 背景色
        /// </summary>
        [CategoryAttribute("外观"), Description("背景色")]
        public new Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        } 
        #endregion

        protected override void WndProc(ref Message m)
        {
            // Shared by every case; each branch that creates a Graphics or DC disposes or releases
            // it before `break`.
            IntPtr hDC = IntPtr.Zero;
            Graphics g = null;

            switch (m.Msg)
            {
                case WM_ERASEBKGND:
                    // The erase message's wParam is the DC to paint into, so the fill covers Width
                    // x Height of whatever DC the sender supplied.
                    g = Graphics.FromHdc(m.WParam);
                    using (SolidBrush brush = new SolidBrush(this._backColor))
                    {
                        g.FillRectangle(brush, new Rectangle(0, 0, Width, Height));
                    }
                    g.Dispose();
                    break;
                case WM_NC_PAINT:
                    hDC = GetWindowDC(m.HWnd);
                    g = Graphics.FromHdc(hDC);
                    //发送重绘自己的命令  
                    SendMessage(this.Handle, WM_ERASEBKGND, hDC, 0);
                    SendPrintClientMsg();
                    SendMessage(this.Handle, WM_PAINT, IntPtr.Zero, 0);
                    // Setting Result and not calling base means the default non-client frame is
                    // never drawn by the base class.
                    m.Result = (IntPtr)1;
                    ReleaseDC(m.HWnd, hDC);
                    g.Dispose();
                    break;
                case WM_PAINT:
                    // The base draws the picker first so the border drawn next lands on top of it.
                    base.WndProc(ref m);
                    hDC = GetWindowDC(m.HWnd);
                    g = Graphics.FromHdc(hDC);
                    OverrideControlBorder(g);
                    ReleaseDC(m.HWnd, hDC);
                    g.Dispose();
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// 发送打印客户区消息
        /// </summary>
        private void SendPrintClientMsg()
        {
            // Takes a client-area DC and asks the control to render its client area into it; the
            // HDC must be released before the Graphics is disposed.
            Graphics g = this.CreateGraphics();
            IntPtr hDC = g.GetHdc();
            SendMessage(this.Handle, WM_PRINTCLIENT, hDC, 0);
            g.ReleaseHdc(hDC);
            g.Dispose();
        }

        /// <summary>
        /// 覆盖控件的边框设置
        /// </summary>
        /// <param name="g"></param>
        private void OverrideControlBorder(Graphics g)
        {
            //定义笔刷填充边框
            using (Pen borderPen = new Pen(_borderColor, 2.0f))
            {
                // A 2-pixel pen is centred on the rectangle edges, and the right and bottom edges
                // sit at Width and Height, so about one pixel of border shows on each side.
                g.DrawRectangle(borderPen, new Rectangle(0, 0, this.Width, this.Height));
            }
        }

        /// <summary>
        /// Disposes the designer container when one was created, then lets the base release the
        /// window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
