/*
 * Paints a dark line with a light line just below it, across the full width.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Wit.Window.Controls
{
    /// <summary>
    /// 分隔线，在控件中间画一条凹线
    /// </summary>
    public class LineBar : Control
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // For example, a height of 10 puts the lines at y 4 and y 5.
            int y = Height / 2 - 1;
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, Width, y);
            e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, y + 1, Width, y + 1);
        }
    }
}
