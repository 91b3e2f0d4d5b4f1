/*
 * Draws a grid cell as an optional image followed by text, painting the background, border and
 * content only when the grid asks for that paint part. Paint passes the raw value to GetImage, so
 * a subclass chooses the image, and it draws the grid's formatted value as the text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Wit.Window.Controls.DataGridViews
{
    /// <summary>
    /// 自绘文本的单元格，DateTimeColumn、MaskedTextBoxColumn、ComponentColumn的单元格由此派生。
    /// 不从DataGridViewTextBoxCell派生：Mono的DataGridViewTextBoxCell在InitializeEditingControl中会换上自己的文本框。
    /// </summary>
    public class TextCell : DataGridViewCell
    {
        /// <summary>
        /// Paint reads the formatted value with "as string", so declaring string keeps the grid's
        /// formatting output in the form Paint expects.
        /// </summary>
        public override Type FormattedValueType
        {
            get { return typeof(string); }
        }

        /// <summary>
        /// 文本前显示的图片，没有时为null。图片画完即释放。
        /// </summary>
        protected virtual Image GetImage(object value)
        {
            return null;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            bool selected = (cellState & DataGridViewElementStates.Selected) != 0;
            if ((paintParts & DataGridViewPaintParts.Background) != 0)
            {
                using (SolidBrush brush = new SolidBrush(selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
                    graphics.FillRectangle(brush, cellBounds);
            }
            if ((paintParts & DataGridViewPaintParts.Border) != 0)
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            if ((paintParts & DataGridViewPaintParts.ContentForeground) == 0)
                return;

            Rectangle bounds = cellBounds;
            // The image is drawn at its own size and centred vertically, and the text area moves
            // right by its width. For example, a 16-pixel image in a cell at X 100 with width 80
            // leaves the text at X 116 with width 64. Because Paint disposes the image, GetImage
            // must return a fresh image on each call.
            Image image = GetImage(value);
            if (image != null)
            {
                graphics.DrawImage(image, bounds.X, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
                bounds.X += image.Width;
                bounds.Width -= image.Width;
                image.Dispose();
            }
            TextRenderer.DrawText(graphics, formattedValue as string, cellStyle.Font, bounds,
                selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
