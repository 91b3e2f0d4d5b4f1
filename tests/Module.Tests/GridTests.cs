/*
 * Exercises two grid controls end to end: the DataGrid-based DataViewControl and the
 * DataGridView-based one aliased as GridView, each shown through the inherited Show at one fixed
 * size. Tests add columns, then rows, then move the current cell and check the resulting widths,
 * table contents, raised events, selection and paging state. Some also read pixels back from a
 * screenshot to check custom backgrounds, merged headers and row numbers. CellStart and Names turn
 * rendered output and column types into plain values that assertions can compare, and the shared
 * static size keeps every width calculation repeatable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Wit.Services;
using Wit.Window.Controls.DataGridViews;
using Wit.Window.Controls.DataViews;
using Xunit;
using DataViewControl = Wit.Window.Controls.DataViews.DataViewControl;
using GridView = Wit.Window.Controls.DataGridViews.DataViewControl;

namespace Wit.Tests
{
    public class GridTests : FormTest
    {
        /// <summary>
        /// All grids share this size; the fractional column widths asserted below depend on its
        /// 404-pixel width.
        /// </summary>
        static readonly Size size = new Size(404, 240);

        /// <summary>格子左端、文字之前那一点的颜色</summary>
        static int CellStart(Control c, Rectangle cell)
        {
            // The bitmap is disposed as soon as the pixel is read, and the result is an ARGB
            // integer so it can be compared with Color.ToArgb; the 4-pixel offset keeps the sample
            // off the cell's left edge.
            using (Bitmap b = Ui.Shot(c))
                return b.GetPixel(cell.X + 4, cell.Y + cell.Height / 2).ToArgb();
        }

        static string Names<T>(IEnumerable<T> columns)
        {
            // Strips the shared prefixes and the suffix from each type name, so
            // DataViewTextBoxColumn reads TextBox and DataViewButtonColumn reads Button; a type
            // named only by those parts, such as DataViewColumn, leaves an empty entry, which is
            // why one expected list starts and ends with a comma.
            return string.Join(",", columns.Select(c => c.GetType().Name.Replace("DataGridView", "").Replace("DataView", "").Replace("Column", "")));
        }

        [Fact]
        public void DataViewSizesColumnsAndSelectsTheWholeCurrentRow()
        {
            DataViewControl grid = Show(new DataViewControl { Size = size });
            // A double width is taken as a share of the free width and an int as fixed pixels, as
            // the asserted widths show.
            grid.AddColumn("Name", "名称", 0.5);
            grid.AddColumn("Age", "年龄", 80, typeof(int));
            grid.AddColumn("Note", "备注", 0.1, DataViewColumnType.TextBox);
            // 可用宽404-20-4=380：一半190、固定80、一成38再加剩下的（少1像素）
            Assert.Equal(new[] { 190, 80, 109 }, grid.DataGridStyle.GridColumnStyles.Cast<DataGridColumnStyle>().Select(c => c.Width));

            // An item array shorter than the column list fills columns in order and leaves Note
            // empty.
            grid.AddDataRow(new object[] { "甲", 30 });
            DataRow row = grid.Table.NewRow();
            row.ItemArray = new object[] { "乙", 20 };
            grid.AddDataRow(row);
            row = grid.Table.NewRow();
            row.ItemArray = new object[] { "丙", 40 };
            // Inserting at index 0 puts 丙 ahead of the two appended rows.
            grid.InsertDataRow(row, 0);
            // Reads names in the table's own row order, not the grid's display order, so the sort
            // applied later does not affect it.
            Func<string> names = () => string.Concat(grid.Table.Rows.Cast<DataRow>().Select(r => r[0]));
            Assert.Equal("丙甲乙", names());

            List<int> left = new List<int>();
            // The handler receives the index of the row being left, so moving from row 2 to row 1
            // records 2 last.
            grid.DataViewRowChanged += (s, r) => left.Add(r);
            grid.CurrentCell = new DataGridCell(2, 1);
            grid.CurrentCell = new DataGridCell(1, 0);
            Assert.Equal(2, left.Last());
            // Current row 1 is 甲 in the unsorted order 丙甲乙.
            Assert.Equal("甲", grid.SelectedRow["Name"]);

            // Sorting by Age ascending reorders the view to 乙(20), 甲(30), 丙(40), so display row 0
            // becomes 乙 while the table order stays 丙甲乙.
            grid.SetSortField("Age");
            grid.CurrentCell = new DataGridCell(0, 0);
            Assert.Equal("乙", grid.SelectedRows.Single()["Name"]);
            // 当前行由SelectRowHeader整行选中，再加选第3行
            grid.Select(2);
            // Indices are display positions: 0 is 乙 and 2 is 丙, so removing them leaves only 甲.
            Assert.Equal(new[] { 0, 2 }, grid.SelectedRowIndexs);
            grid.RemoveSelectedRows();
            Assert.Equal("甲", names());
            // With one row left, removing the current row empties the table.
            grid.RemoveCurrentRow();
            Assert.Empty(grid.Table.Rows);

            // 换上另一张有名字的表：格子显示新表的行，列样式照旧
            DataTable other = grid.Table.Clone();
            // Clone copies the columns but no rows, so the new table starts empty and still
            // matches the existing column styles.
            other.TableName = "T";
            grid.Table = other;
            grid.AddDataRow(new object[] { "丁", 50 });
            grid.CurrentCell = new DataGridCell(0, 1);
            Assert.Equal("丁", grid.SelectedRow["Name"]);
            // Header text given when the column was added survives the table swap.
            Assert.Equal("年龄", grid.GetColumn("Age").HeaderText);
        }

        [Fact]
        public void DataViewAddsEveryColumnTypeHonoursReadOnlyAndSortingAndPages()
        {
            DataViewControl grid = Show(new DataViewControl { Size = size });
            // Read-only is set before any column exists; the later assertion shows that columns
            // added afterwards take it on.
            grid.ReadOnly = true;
            foreach (DataViewColumnType t in Enum.GetValues(typeof(DataViewColumnType)))
                grid.AddColumn(t.ToString(), t.ToString(), 30, t, false);
            Assert.Equal(",TextBox,TextBox,TextBoxButton,ComboBox,CheckBox,DateTime,Image,Button,Component,ComponentButton,",
                Names(grid.DataGridStyle.GridColumnStyles.Cast<DataViewColumn>()));
            // The TextArea type produces a text box column whose editor is multiline.
            Assert.True(((DataViewTextBoxColumn)grid.GetColumn("TextArea")).TextBox.Multiline);
            Assert.All(grid.DataGridStyle.GridColumnStyles.Cast<DataGridColumnStyle>(), c => Assert.True(c.ReadOnly));
            // Clearing the grid's flag is pushed down to every existing column style.
            grid.ReadOnly = false;
            Assert.All(grid.DataGridStyle.GridColumnStyles.Cast<DataGridColumnStyle>(), c => Assert.False(c.ReadOnly));
            grid.AllowSorting = false;
            Assert.False(grid.DataGridStyle.AllowSorting);

            // 没有翻页栏时不翻页
            List<int> pages = new List<int>();
            // Records the current page each time the page-changed event fires.
            grid.DataViewPageChanged += s => pages.Add(grid.CurrentPage);
            grid.TotalPage = 3;
            grid.CurrentPage = 2;
            grid.ShowPageHead = true;
            // Setting the total again once the page head is shown resets to page 1, as both the
            // head's text and the last recorded page show.
            grid.TotalPage = 3;
            Assert.Equal("1/3", Ui.Page(grid.Controls.OfType<PageHeadPanel>().Single()));
            Assert.Equal(new[] { 3, 2, 1 }, pages);
        }

        [Fact]
        public void DataViewColumnsRaiseTheirCellEvents()
        {
            DataViewControl grid = Show(new DataViewControl { Size = size });
            DataViewColumn text = grid.AddColumn("Text", "文本", 0.3, DataViewColumnType.TextBox, false);
            DataViewButtonColumn button = (DataViewButtonColumn)grid.AddColumn("Pick", "选择", 0.3, DataViewColumnType.Button, false);
            DataViewTextBoxButtonColumn find = (DataViewTextBoxButtonColumn)grid.AddColumn("Find", "查找", 0.3, DataViewColumnType.TextBoxButton, false);
            // 四列正好占满可用宽度
            grid.AddColumn("Day", "日期", 0.1, DataViewColumnType.DateTime, typeof(DateTime), false);
            // Only the first column is filled, so Day stays DBNull in both rows, which the date
            // check below relies on.
            grid.AddDataRow(new object[] { "a" });
            grid.AddDataRow(new object[] { "b" });

            List<string> seen = new List<string>();
            // Each handler logs a tag with the row it receives, so the log order follows the order
            // of the actions below.
            text.ChangeCellEvent += (s, e) => seen.Add("change " + e.Row + " " + e.Value);
            text.ActivityCellEvent += (s, e) => seen.Add("edit " + e.Row);
            button.DataViewButtonClick += (s, e) => seen.Add("click " + e.Row);
            text.FormatCellEvent += (s, e) =>
            {
                // Only row 1 asks for custom drawing, so the lime brush reaches row 1 while row 0
                // keeps its normal background, which the pixel checks compare.
                e.CustomDrawing = e.Row == 1;
                e.BackBrush = Brushes.Lime;
            };
            // Writes row 0 of this column and raises the change event with the new value.
            text.SetContent(0, "x");
            // Moving to row 1 of the text column starts editing there, giving edit 1; moving on to
            // the button column shows its button, whose click reports the current row.
            grid.CurrentCell = new DataGridCell(1, 0);
            grid.CurrentCell = new DataGridCell(1, 1);
            button.Button.PerformClick();
            // Mono的DataGrid为同一格会多次开始编辑
            Assert.Equal(new[] { "change 0 x", "edit 1", "click 1" }, seen.Distinct());
            Assert.Equal(Color.Lime.ToArgb(), CellStart(grid, grid.GetCellBounds(1, 0)));
            Assert.NotEqual(Color.Lime.ToArgb(), CellStart(grid, grid.GetCellBounds(0, 0)));

            // 文本按钮列的"…"在格子右端，离开格子即隐藏
            grid.CurrentCell = new DataGridCell(1, 2);
            Rectangle cell = grid.GetCellBounds(1, 2);
            Assert.Same(grid, find.Button.Parent);
            // The button sits inside the grid at the cell's right edge: 20 pixels wide and as tall
            // as the cell.
            Assert.Equal(new Rectangle(cell.Right - 20, cell.Top, 20, cell.Height), find.Button.Bounds);
            grid.CurrentCell = new DataGridCell(0, 0);
            Assert.False(find.Button.Visible);

            // 空日期和日期控件放不下的日期，进出格子不改
            grid.Table.Rows[1]["Day"] = DateTime.MinValue;
            // Row 0 holds DBNull and row 1 DateTime.MinValue; entering and leaving both date cells
            // must leave both values as they were.
            grid.CurrentCell = new DataGridCell(0, 3);
            grid.CurrentCell = new DataGridCell(1, 3);
            grid.CurrentCell = new DataGridCell(1, 0);
            Assert.Equal(new object[] { DBNull.Value, DateTime.MinValue }, grid.Table.Rows.Cast<DataRow>().Select(r => r["Day"]));

            // In read-only mode SetContent is ignored, so the earlier x stays.
            grid.ReadOnly = true;
            text.SetContent(0, "y");
            Assert.Equal("x", text.GetContent(0));
        }

        [Fact]
        public void DataGridViewAddsEveryColumnTypeAndEditsDatesAndMasks()
        {
            GridView view = Show(new GridView { Size = size });
            foreach (DataViewColumnType t in Enum.GetValues(typeof(DataViewColumnType)))
                view.AddColumn(t.ToString(), t.ToString(), 40, t);
            // Without a width the column sizes itself to its displayed cells.
            view.AddColumn("Auto", "自动");
            Assert.Equal("TextBox,TextBox,TextBox,Button,ComboBox,CheckBox,DateTime,Image,Button,Component,TextBox,MaskedTextBox,TextBox",
                Names(view.DataGrid.Columns.Cast<DataGridViewColumn>()));
            // Label comes out read-only, TextBox editable and TextArea wrapping its text.
            Assert.True(view.GetColumn("Label").ReadOnly && !view.GetColumn("TextBox").ReadOnly && view.GetColumn("TextArea").DefaultCellStyle.WrapMode == DataGridViewTriState.True);
            Assert.Equal(DataGridViewAutoSizeColumnMode.DisplayedCells, view.GetColumn("Auto").AutoSizeMode);

            view.Rows.Add(3);
            DataGridView dg = view.DataGrid;
            // Column 6 is the date column, whose editing control is a DateTimePicker.
            dg.CurrentCell = dg[6, 1];
            dg.BeginEdit(true);
            DateTimePicker picker = (DateTimePicker)dg.EditingControl;
            // An empty cell opens its picker on today's date.
            Assert.Equal(DateTime.Today, picker.Value.Date);
            picker.Value = new DateTime(2001, 2, 3);
            dg.EndEdit();
            Assert.Equal(new DateTime(2001, 2, 3), dg[6, 1].Value);
            // EndEdit commits the picked date to the cell, and the formatted value shows it
            // without a time part.
            Assert.Equal("2001年2月3日", dg[6, 1].FormattedValue);
            // 日期控件放不下的日期和空日期，进出格子不改
            dg[6, 0].Value = DateTime.MinValue;
            dg.CurrentCell = dg[6, 0];
            dg.BeginEdit(true);
            dg.CurrentCell = dg[6, 2];
            dg.BeginEdit(true);
            dg.EndEdit();
            // Row 2, which was only entered and left, stays null instead of taking the picker's
            // default of today.
            Assert.Equal(new object[] { DateTime.MinValue, null }, new[] { dg[6, 0].Value, dg[6, 2].Value });

            ((MaskedTextBoxColumn)view.GetColumn("MaskedTextBox")).Mask = "000-000";
            dg.CurrentCell = dg[11, 2];
            dg.BeginEdit(true);
            MaskedTextBox box = (MaskedTextBox)dg.EditingControl;
            Assert.Equal("000-000", box.Mask);
            box.Text = "123456";
            dg.EndEdit();
            // The committed value keeps the mask's literal hyphen, so 123456 becomes 123-456.
            Assert.Equal("123-456", dg[11, 2].Value);

            dg.ClearSelection();
            view.SelectedRowIndex = 2;
            // Index 5 is past the three rows and is ignored, leaving row 2 as the only selected
            // row.
            view.SelectedRowIndex = 5;
            Assert.Equal(2, view.SelectedRowIndex);
            Assert.Equal(new[] { 2 }, view.SelectedRowIndexs);
        }

        [Fact]
        public void DataGridViewPagesNumbersRowsAndMergesHeaders()
        {
            GridView view = Show(new GridView { Size = size });
            // Shared user properties; the page-count entry added below is removed in finally so
            // that other grids keep the default of 30.
            Dictionary<string, string> user = ServiceManager.SystemService.UserProperties;
            Assert.Equal(30, view.PrePageCount);
            user["DataGridPageCount"] = "12";
            // A new grid reads the setting when it is created, so the value 12 replaces the
            // default.
            try { Assert.Equal(12, new GridView().PrePageCount); }
            finally { user.Remove("DataGridPageCount"); }

            List<int> pages = new List<int>();
            view.DataViewPageChanged += s => pages.Add(view.CurrentPage);
            view.ShowPageHead = false;
            // With the page head hidden the settings still raise the page event; showing the head
            // and setting the total again ends at page 1 of 4.
            view.TotalPage = 4;
            view.CurrentPage = 2;
            view.ShowPageHead = true;
            view.TotalPage = 4;
            Assert.Equal("1/4", Ui.Page(view.PagePanel));
            Assert.Equal(new[] { 4, 3, 1 }, pages);
            // 宿主窗口还没显示时也记下页码
            GridView early = new GridView();
            // The form is never shown, so the grid only has a parent, and disposing the form
            // disposes the grid as well.
            using (new Form { Controls = { early } })
            {
                early.TotalPage = 4;
                early.CurrentPage = 2;
                Assert.Equal(2, early.CurrentPage);
            }

            DataGridView dg = view.DataGrid;
            foreach (string name in new[] { "A", "B", "C" })
                view.AddColumn(name, name, 80);
            view.Rows.Add(2);
            int height = dg.ColumnHeadersHeight;
            // Two header rows: the top row repeats 合计 over A and B to merge them, and C repeats in
            // both rows to span them vertically, so the header height doubles.
            view.SetMulRowsHeader(new[,] { { "合计", "合计", "C" }, { "A", "B", "C" } });
            Assert.Equal(2 * height, dg.ColumnHeadersHeight);
            dg.CurrentCell = null;
            // Turns on row numbers in the row headers, which the ink check in the first row's
            // header confirms.
            view.ShowRowIndex = true;
            // b is the header rectangle of column B, with row -1 meaning the header row, and r is
            // the first data row.
            Rectangle b = dg.GetCellDisplayRectangle(1, -1, false), r = dg.GetRowDisplayRectangle(0, false);
            using (Bitmap shot = Ui.Shot(dg))
            {
                // "合计"跨A、B两列：上一行A、B之间不画竖线，下一行画；行头写着行号
                Assert.NotEqual(dg.GridColor.ToArgb(), shot.GetPixel(b.Left - 1, b.Top + 2).ToArgb());
                Assert.Equal(dg.GridColor.ToArgb(), shot.GetPixel(b.Left - 1, b.Bottom - 3).ToArgb());
                Assert.True(Ui.HasInk(shot, new Rectangle(r.X, r.Y, dg.RowHeadersWidth, r.Height)));
            }
            // 隐去A列，"合计"写在B列上一行的中间
            dg.Columns[0].Visible = false;
            // Recomputed because hiding A shifts B to the left.
            b = dg.GetCellDisplayRectangle(1, -1, false);
            using (Bitmap shot = Ui.Shot(dg))
                Assert.True(Ui.HasInk(shot, new Rectangle(b.X + 20, b.Y + 2, b.Width - 40, b.Height / 2 - 6)));
        }
    }
}
