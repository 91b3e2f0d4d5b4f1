/*
 * Paints image cells. The background is always filled first; an Image value is then drawn at its
 * own size and centred, and any other value leaves the cell blank.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Wit.Window.Controls.DataViews
{
    /// <summary>
    /// 图片列：单元格值为Image时，将图片居中画在单元格内。
    /// </summary>
    public class DataViewImageColumn : DataViewColumn
    {
        public DataViewImageColumn(int column)
            : base(column)
        {
        }

        protected override void Paint(Graphics g, Rectangle bounds,
            CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            g.FillRectangle(backBrush, bounds);
            Image image = GetColumnValueAtRow(source, rowNum) as Image;
            // For example, a 16-pixel image in a 21-pixel cell starts 2 pixels in. A larger image
            // extends past the bounds.
            if (image != null)
                g.DrawImage(image, bounds.X + (bounds.Width - image.Width) / 2, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
        }
    }
}
