/*
 * Paints a rectangle with a vertical gradient, white at the top and light blue at the bottom, as
 * the background of the menu and tool strips.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Wit.Window.Controls
{
    public static class DrawingControl
    {
        /// <summary>
        /// 背景绘制
        /// </summary>
        public static void DrawBackGround(Graphics g, Rectangle r)
        {
            // A zero width or height returns early, because LinearGradientBrush throws for an
            // empty rectangle.
            if (g == null || r.Width == 0 || r.Height == 0)
                return;
            LinearGradientBrush bBackGround = new LinearGradientBrush(r, Color.White, Color.LightBlue, LinearGradientMode.Vertical);
            g.FillRectangle(bBackGround, r);
            bBackGround.Dispose();
        }

    }
  
}
