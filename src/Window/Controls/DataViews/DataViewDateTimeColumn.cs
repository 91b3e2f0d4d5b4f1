/*
 * Grid column that shows a date as formatted text and edits it with a DateTimePicker laid over the
 * cell. Edit positions and fills the picker and records its starting value. Commit hides the
 * picker and writes the value back only if it changed and the grid allows writes. RollBack
 * restores the recorded value. Edit must run before Commit for any write, since inEdit stays false
 * until Edit finishes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Wit.Window.Controls.DataViews
{
    /// <summary>
    /// 时间列
    /// </summary>
    public class DataViewDateTimeColumn : DataViewColumn
    {
        public DataViewDateTimeColumn(int column)
            : base(column)
        {
            // No edit is open yet, so an early Commit writes nothing.
            inEdit = false;

            this.Control = new DateTimePicker();
            // Default display format; GetContentText applies it to each non-null value.
            this.ContentFormat = "yyyy年M月d日";
        }

        public DateTimePicker DateTimePicker
        {
            get { return Control as DateTimePicker; }
        }
        /// <summary>
        /// 关联时间控件
        /// </summary>
        public override Control Control
        {
            set 
            {
                // Any control that is not a DateTimePicker is ignored, so the DateTimePicker
                // property stays a valid cast of Control.
                if (value is DateTimePicker)
                    base.Control = value;
            }
        }
        /// <summary>
        /// 取得指定行字段的内容
        /// </summary>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        /// <returns></returns>
        protected override string GetContentText(CurrencyManager source, int rowNum)
        {
            string content=NullText;
            try
            {
                // DBNull shows NullText, and a value that cannot be converted or formatted also
                // leaves NullText.
                if (GetColumnValueAtRow(source, rowNum) == DBNull.Value)
                    content = NullText;
                else
                    content = Convert.ToDateTime(GetColumnValueAtRow(source, rowNum)).ToString(ContentFormat);
            }
            catch
            {
            }
            return content;
        }
        /// <summary>
        /// 提交更改
        /// </summary>
        /// <param name="DataSource"></param>
        /// <param name="RowNum"></param>
        /// <returns></returns>
        protected override bool Commit(CurrencyManager DataSource, int RowNum)
        {
            // The picker is hidden first, whether or not an edit is open.
            HideControl();
            if (inEdit)
            {
                try
                {
                    // 只写用户改过的日期：空值格显示的当前时间、放不下的日期留下的旧值都不写回
                    if (!DataGridTableStyle.DataGrid.ReadOnly && DateTimePicker.Value != oldVal)
                    {
                        SetColumnValueAtRow(DataSource, RowNum, DateTimePicker.Value);
                    }
                }
                catch(Exception e)
                {
                    // The picker is reset to its starting value and the exception passed on;
                    // EndEdit still runs from finally.
                    RollBack();
                    throw e;
                }
                finally
                {
                    EndEdit();
                }
            }
            // Returns true even when nothing was written.
            return true;
        }
        /// <summary>
        /// 开始编辑
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="Rownum"></param>
        /// <param name="Bounds"></param>
        /// <param name="ReadOnly"></param>
        /// <param name="InstantText"></param>
        /// <param name="CellIsVisible"></param>
        protected override void Edit(CurrencyManager Source, int Rownum, Rectangle Bounds, bool ReadOnly, string InstantText, bool CellIsVisible)
        {
            // For a read-only grid or column, no picker is shown and inEdit is not set.
            if (DataGridTableStyle.DataGrid.ReadOnly || this.ReadOnly)
                return;
            base.Edit(Source, Rownum, Bounds, ReadOnly, InstantText, CellIsVisible);

            DateTime dt;
            Rectangle originalBounds = Bounds;
            // An empty cell opens at the current time.
            if (GetColumnValueAtRow(Source, Rownum) == DBNull.Value)
                dt = DateTime.Now;
            else
                dt = Convert.ToDateTime(GetColumnValueAtRow(Source, Rownum));

            if (!CellIsVisible)
            {
                DateTimePicker.Enabled = false;
            }
            else
            {
                // Centers the picker vertically: a 24-pixel cell with a 20-pixel picker moves it 2
                // pixels down.
                Bounds.Offset(0, (Bounds.Height - DateTimePicker.Height) / 2);
                DateTimePicker.Enabled = true;
            }
            DateTimePicker.Visible = true;

            DateTimePicker.Bounds = Bounds;
            try
            {
                // The picker throws for dates outside its allowed range; the failure is ignored
                // and the picker keeps its previous value.
                DateTimePicker.Value = dt;
            }
            catch
            {
            }
            DateTimePicker.RightToLeft = DataGridTableStyle.DataGrid.RightToLeft;

            DateTimePicker.Focus();

            if (DateTimePicker.Visible)
            {
                // Repaints the cell's original area under the picker.
                DataGridTableStyle.DataGrid.Invalidate(originalBounds);
            }
            // Recorded after the value is set, so Commit compares against what the picker actually
            // shows.
            oldVal = DateTimePicker.Value;
            inEdit = true;
        }
        /// <summary>
        /// 最小高度
        /// </summary>
        /// <returns></returns>
        protected override int GetMinimumHeight()
        {
            // Rows are kept one pixel shorter than the picker's preferred height.
            return DateTimePicker.PreferredHeight - 1;
        }
        /// <summary>
        /// 回滚数据
        /// </summary>
        protected override void RollBack()
        {
            DateTimePicker.Value = oldVal;
        }

        private System.DateTime oldVal;
    }
}
