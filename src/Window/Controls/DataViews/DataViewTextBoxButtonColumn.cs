/*
 * A DataGrid text-box column that shows a small "…" button at the right edge of the cell being
 * edited. Edit places the button over the cell and records the row, and HideControl hides the
 * button again. A click raises DataViewButtonClick with this column and the recorded row.
 */
using System.Drawing;
using System.Windows.Forms;
namespace Wit.Window.Controls.DataViews
{
    //事件代理
    public delegate void DataViewButtonClickHandle(object sender, DataViewEventArgs e);
    public class DataViewTextBoxButtonColumn : DataViewTextBoxColumn
    {
        //当单元格中的按钮被单击时触发事件
        public event DataViewButtonClickHandle DataViewButtonClick;
        /// <summary>
        /// This is the row from the last Edit call, and it is the row the click event reports.
        /// </summary>
        private int curRow;
        private Button button;
        public DataViewTextBoxButtonColumn(int column)
            : base(column)
        {
            Button = new Button();
        }
        //获取或设置列中显示的按钮.
        public Button Button
        {
            get { return button; }
            set
            {
                // Assigning any button overwrites its text, style and width, and subscribes it to
                // the click handler.
                button = value;
                //给button添加几个固定的属性
                button.Text = "…";
                button.FlatStyle = FlatStyle.System;
                button.Width = 20;
                button.Click += new System.EventHandler(FireButtonClick);
            }
        }
        //重写编辑方法，在单元格右侧显示按钮
        protected override void Edit(CurrencyManager Source, int Rownum, Rectangle Bounds, bool ReadOnly, string InstantText, bool CellIsVisible)
        {
            // Like the text box, the button is not shown for a read-only column or grid.
            if (DataGridTableStyle.DataGrid.ReadOnly || this.ReadOnly)
                return;
            base.Edit(Source, Rownum, Bounds, ReadOnly, InstantText, CellIsVisible);
            curRow = Rownum;
            // The button becomes a child of the grid itself so that it can overlay the cell.
            button.Parent = DataGridTableStyle.DataGrid;
            button.Enabled = CellIsVisible;
            button.Visible = true;
            button.Height = Bounds.Height;
            button.Top = Bounds.Top;
            // Example: bounds left 100 and width 120 place the 20-pixel button's left edge at 200,
            // over the right end of the text box.
            button.Left = Bounds.Right - button.Width;
            button.BringToFront();
            // Visible reads false while the grid itself is hidden, so the cell is redrawn only for
            // a shown grid.
            if (button.Visible)
                DataGridTableStyle.DataGrid.Invalidate(Bounds);
        }
        protected override void HideControl()
        {
            base.HideControl();
            button.Visible = false;
        }
        private void FireButtonClick(object sender, System.EventArgs e)
        {
            // Without subscribers, a click does nothing.
            if (DataViewButtonClick != null)
                DataViewButtonClick(sender, new DataViewEventArgs(this, curRow));
        }

    }
}
