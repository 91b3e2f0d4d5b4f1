/*
 * Passes a format handler the row, the column and the default font and brushes for one cell. The
 * font, the brushes and CustomDrawing can all be set, so the handler's changes stay on this object
 * for whoever raised the event to read.
 */
using System.Drawing;

namespace Wit.Window.Controls.DataViews
{
    public delegate void FormatCellEventHandler(object sender, DataViewFormatCellEventArgs e);

    /// <summary>
    /// 单元格格式化事件参数。处理程序设置CustomDrawing后，单元格以这里的字体和画刷绘制。
    /// </summary>
    public class DataViewFormatCellEventArgs : System.EventArgs
    {
        private int row;
        private int column;
        /// <summary>
        /// Starts false, so a handler must set it as well as changing the font or brushes.
        /// </summary>
        private bool customDrawing = false;
        private Font textFont;
        private Brush backBrush;
        private Brush foreBrush;

        public DataViewFormatCellEventArgs(int row, int column, Font textFont, Brush backBrush, Brush foreBrush)
        {
            this.row = row;
            this.column = column;
            this.textFont = textFont;
            this.backBrush = backBrush;
            this.foreBrush = foreBrush;
        }

        public int Row
        {
            get { return row; }
        }

        public int Column
        {
            get { return column; }
        }

        public bool CustomDrawing
        {
            get { return customDrawing; }
            set { customDrawing = value; }
        }

        public Font TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }

        public Brush BackBrush
        {
            get { return backBrush; }
            set { backBrush = value; }
        }

        public Brush ForeBrush
        {
            get { return foreBrush; }
            set { foreBrush = value; }
        }
    }
}
