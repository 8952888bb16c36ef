using System.Drawing;
namespace mirerel.ext_controls
{
    public static class ImageDrawRect
    {
        /// <summary>
        /// Nine-slice draw: the image is a row of count frames and frame index (from 1) is drawn
        /// into dest. margins.Left, Top, Right and Bottom are the frame's edge widths; corners keep
        /// their size, edges and centre stretch.
        /// </summary>
        public static void DrawRect(Graphics g, Image img, Rectangle dest, Rectangle margins, int index, int count)
        {
            int w = img.Width / count;
            int x = (index - 1) * w;
            int[] sx = { x, x + margins.Left, x + w - margins.Right, x + w };
            int[] sy = { 0, margins.Top, img.Height - margins.Bottom, img.Height };
            int[] dx = { dest.Left, dest.Left + margins.Left, dest.Right - margins.Right, dest.Right };
            int[] dy = { dest.Top, dest.Top + margins.Top, dest.Bottom - margins.Bottom, dest.Bottom };
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    if (dx[i + 1] > dx[i] && dy[j + 1] > dy[j] && sx[i + 1] > sx[i] && sy[j + 1] > sy[j])
                        g.DrawImage(img, Rectangle.FromLTRB(dx[i], dy[j], dx[i + 1], dy[j + 1]),
                            Rectangle.FromLTRB(sx[i], sy[j], sx[i + 1], sy[j + 1]), GraphicsUnit.Pixel);
        }
    }
}
