/*
 * Declares the two cell event delegate types and the argument object they share. That object holds
 * the column, the row and an optional value, all fixed when it is constructed.
 */
namespace Wit.Window.Controls.DataViews
{
    public delegate void ChangeCellEventHandler(object sender, DataViewEventArgs e);
    public delegate void ActivityCellEventHandler(object sender, DataViewEventArgs e);

    /// <summary>
    /// 单元格事件参数：所在列、行及（更改时的）新值。
    /// </summary>
    public class DataViewEventArgs : System.EventArgs
    {
        private DataViewColumn column;
        private int row;
        private object value;

        /// <summary>
        /// Use this form for events that carry no new value; Value stays null.
        /// </summary>
        public DataViewEventArgs(DataViewColumn column, int row)
            : this(column, row, null)
        {
        }

        public DataViewEventArgs(DataViewColumn column, int row, object value)
        {
            this.column = column;
            this.row = row;
            this.value = value;
        }

        public DataViewColumn Column
        {
            get { return column; }
        }

        public int Row
        {
            get { return row; }
        }

        public object Value
        {
            get { return value; }
        }
    }
}
