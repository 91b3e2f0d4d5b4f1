/*
 * A user control that pairs a DataGridView with a strip of first, previous, next and last page
 * links above it, plus helpers for adding typed columns, numbering rows and drawing merged
 * multi-row column headers. Paging only keeps state: the links move CurrentPage within
 * 1..TotalPage, which updates the page label and raises DataViewPageChanged, and nothing in this
 * control reloads the grid itself. The link handlers are attached the first time ShowPageHead is
 * read, which the CurrentPage and TotalPage setters do. SetMulRowsHeader stores a text grid and
 * hooks CellPainting, where equal neighbouring texts are drawn as one spanning header cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using Wit.Window.Controls.DataViews;
using Wit.Services;

namespace Wit.Window.Controls.DataGridViews
{
	/// <summary>
	///  DataGridView控件
	/// </summary>
	public class DataViewControl : UserControl
	{
		#region FIELDS
		private LinkLabel lastButton;
		private LinkLabel nextButton;
		private Label pageLabel;
		private LinkLabel preButton;
		private LinkLabel firstButton;
		public DataGridView DataGrid;
		public FlowLayoutPanel PagePanel;
		/// <summary>
		/// Stays null until ShowPageHead is first read; until then, clicks on the page links do
		/// nothing.
		/// </summary>
		private LinkLabelLinkClickedEventHandler pageClickEvent;
		/// <summary>
		/// Header texts indexed as [header row, grid column]; set by SetMulRowsHeader.
		/// </summary>
		private string[,] innerHeads;
		private IList virtualDataSource;
		private IContainer components = null;

		private int curPage = 1;
		private int totalPage = 1;
		/// <summary>
		/// Zero means the page size has not been loaded yet; see PrePageCount.
		/// </summary>
		private int prePageCount = 0;
		private bool showRowIndex = false;
		private bool showPageHead = true;
		private int headCount = 1;
		#endregion

		#region CONTRUCTORS
		public DataViewControl()
		{
			InitializeComponent();
			((ISupportInitialize)this.DataGrid).BeginInit();
			this.DataGrid.AllowUserToAddRows = false;
			this.DataGrid.AllowUserToDeleteRows = false;
			this.DataGrid.BackgroundColor = Color.White;
			this.DataGrid.RowHeadersWidth = 24;
			this.DataGrid.EditMode = DataGridViewEditMode.EditOnEnter;
			this.DataGrid.BorderStyle = BorderStyle.None;
			this.DataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			((ISupportInitialize)this.DataGrid).EndInit();
		}
		#endregion

		#region Designer
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			DataGridViewCellStyle alternatingRowsStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
			this.DataGrid = new DataGridView();
			this.PagePanel = new FlowLayoutPanel();
			this.lastButton = new LinkLabel();
			this.nextButton = new LinkLabel();
			this.pageLabel = new Label();
			this.preButton = new LinkLabel();
			this.firstButton = new LinkLabel();
			((ISupportInitialize)this.DataGrid).BeginInit();
			this.PagePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// DataGrid
			// 
			alternatingRowsStyle.BackColor = Color.WhiteSmoke;
			this.DataGrid.AlternatingRowsDefaultCellStyle = alternatingRowsStyle;
			columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			columnHeadersStyle.BackColor = SystemColors.Control;
			columnHeadersStyle.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			columnHeadersStyle.ForeColor = SystemColors.WindowText;
			columnHeadersStyle.Padding = new Padding(0, 3, 0, 3);
			columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
			columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
			columnHeadersStyle.WrapMode = DataGridViewTriState.True;
			this.DataGrid.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
			this.DataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DataGrid.Dock = DockStyle.Fill;
			this.DataGrid.Location = new Point(0, 20);
			this.DataGrid.Name = "DataGrid";
			rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			rowHeadersStyle.BackColor = SystemColors.Control;
			rowHeadersStyle.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			rowHeadersStyle.ForeColor = SystemColors.WindowText;
			rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
			rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
			this.DataGrid.RowHeadersDefaultCellStyle = rowHeadersStyle;
			this.DataGrid.RowTemplate.Height = 23;
			this.DataGrid.Size = new Size(427, 248);
			this.DataGrid.TabIndex = 0;
			// 
			// PagePanel
			// 
			this.PagePanel.BackColor = Color.Transparent;
			this.PagePanel.Controls.Add(this.lastButton);
			this.PagePanel.Controls.Add(this.nextButton);
			this.PagePanel.Controls.Add(this.pageLabel);
			this.PagePanel.Controls.Add(this.preButton);
			this.PagePanel.Controls.Add(this.firstButton);
			this.PagePanel.Dock = DockStyle.Top;
			this.PagePanel.FlowDirection = FlowDirection.RightToLeft;
			this.PagePanel.Location = new Point(0, 0);
			this.PagePanel.Name = "PagePanel";
			this.PagePanel.Size = new Size(427, 20);
			this.PagePanel.TabIndex = 2;
			// 
			// lastButton
			// 
			this.lastButton.AutoSize = true;
			this.lastButton.DisabledLinkColor = Color.FromArgb(224, 224, 224);
			this.lastButton.ForeColor = Color.White;
			this.lastButton.LinkBehavior = LinkBehavior.HoverUnderline;
			this.lastButton.LinkColor = Color.White;
			this.lastButton.Location = new Point(383, 4);
			this.lastButton.Margin = new Padding(3, 4, 15, 0);
			this.lastButton.Name = "lastButton";
			this.lastButton.Size = new Size(29, 12);
			this.lastButton.TabIndex = 0;
			this.lastButton.TabStop = true;
			this.lastButton.Text = "末页";
			this.lastButton.VisitedLinkColor = Color.White;
			// 
			// nextButton
			// 
			this.nextButton.AutoSize = true;
			this.nextButton.DisabledLinkColor = Color.FromArgb(224, 224, 224);
			this.nextButton.ForeColor = Color.White;
			this.nextButton.LinkBehavior = LinkBehavior.HoverUnderline;
			this.nextButton.LinkColor = Color.White;
			this.nextButton.Location = new Point(348, 4);
			this.nextButton.Margin = new Padding(3, 4, 3, 0);
			this.nextButton.Name = "nextButton";
			this.nextButton.Size = new Size(29, 12);
			this.nextButton.TabIndex = 1;
			this.nextButton.TabStop = true;
			this.nextButton.Text = "后页";
			this.nextButton.VisitedLinkColor = Color.White;
			// 
			// pageLabel
			// 
			this.pageLabel.AutoSize = true;
			this.pageLabel.ForeColor = Color.White;
			this.pageLabel.Location = new Point(319, 4);
			this.pageLabel.Margin = new Padding(3, 4, 3, 0);
			this.pageLabel.Name = "pageLabel";
			this.pageLabel.Size = new Size(23, 12);
			this.pageLabel.TabIndex = 4;
			this.pageLabel.Text = "1/1";
			// 
			// preButton
			// 
			this.preButton.AutoSize = true;
			this.preButton.DisabledLinkColor = Color.FromArgb(224, 224, 224);
			this.preButton.ForeColor = Color.White;
			this.preButton.LinkBehavior = LinkBehavior.HoverUnderline;
			this.preButton.LinkColor = Color.White;
			this.preButton.Location = new Point(284, 4);
			this.preButton.Margin = new Padding(3, 4, 3, 0);
			this.preButton.Name = "preButton";
			this.preButton.Size = new Size(29, 12);
			this.preButton.TabIndex = 2;
			this.preButton.TabStop = true;
			this.preButton.Text = "前页";
			this.preButton.VisitedLinkColor = Color.White;
			// 
			// firstButton
			// 
			this.firstButton.AutoSize = true;
			this.firstButton.DisabledLinkColor = Color.FromArgb(224, 224, 224);
			this.firstButton.ForeColor = Color.White;
			this.firstButton.LinkBehavior = LinkBehavior.HoverUnderline;
			this.firstButton.LinkColor = Color.White;
			this.firstButton.Location = new Point(249, 4);
			this.firstButton.Margin = new Padding(3, 4, 3, 0);
			this.firstButton.Name = "firstButton";
			this.firstButton.Size = new Size(29, 12);
			this.firstButton.TabIndex = 3;
			this.firstButton.TabStop = true;
			this.firstButton.Text = "首页";
			this.firstButton.VisitedLinkColor = Color.White;
			// 
			// DataViewControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.ActiveCaption;
			this.Controls.Add(this.DataGrid);
			this.Controls.Add(this.PagePanel);
			this.Name = "DataViewControl";
			this.Size = new Size(427, 268);
			((ISupportInitialize)this.DataGrid).EndInit();
			this.PagePanel.ResumeLayout(false);
			this.PagePanel.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		#region AddColumn()
		public DataGridViewColumn AddColumn(DataGridViewColumn column)
		{
			DataGrid.Columns.Add(column);
			// Adds the column exactly as given; none of the width or read-only rules of the longer
			// overload apply.
			return column;
		}
		public DataGridViewColumn AddColumn(string columnName, string headerText)
		{
			// The two- and three-argument overloads make read-only label columns, and a width of 0
			// means auto size.
			return this.AddColumn(columnName, headerText, 0, DataViewColumnType.Label, true);
		}

		public DataGridViewColumn AddColumn(string columnName, string headerText, int columnWidth)
		{
			return this.AddColumn(columnName, headerText, columnWidth, DataViewColumnType.Label, true);
		}

		public DataGridViewColumn AddColumn(string columnName, string headerText, int columnWidth, DataViewColumnType columnType)
		{
			// Passes false for read-only, so the column stays editable unless its type or the grid
			// forces otherwise.
			return this.AddColumn(columnName, headerText, columnWidth, columnType, false);
		}

		public DataGridViewColumn AddColumn(string columnName, string headerText, int columnWidth, DataViewColumnType columnType, bool isReadonly)
		{
			DataGridViewColumn column = null;
			switch (columnType)
			{
				case DataViewColumnType.Label:
					column = new DataGridViewTextBoxColumn();
					// Label columns are read-only whatever isReadonly says, because the later |=
					// can only set ReadOnly and never clear it.
					column.ReadOnly = true;
					break;
				case DataViewColumnType.TextBox:
					column = new DataGridViewTextBoxColumn();
					break;
				case DataViewColumnType.TextArea:
					column = new DataGridViewTextBoxColumn();
					column.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
					break;
				case DataViewColumnType.TextBoxButton: //按钮替代
					column = new DataGridViewButtonColumn();
					break;
				case DataViewColumnType.ComboBox:
					column = new DataGridViewComboBoxColumn();
					break;
				case DataViewColumnType.CheckBox:
					column = new DataGridViewCheckBoxColumn();
					break;
				case DataViewColumnType.DateTime:
					column = new DateTimeColumn();
					break;
				case DataViewColumnType.Image:
					column = new DataGridViewImageColumn();
					// Null cells then show nothing instead of the grid's default missing-image
					// picture.
					column.DefaultCellStyle.NullValue = null;
					break;
				case DataViewColumnType.Button:
					column = new DataGridViewButtonColumn();
					break;
				case DataViewColumnType.Component:
					column = new ComponentColumn();
					break;
				case DataViewColumnType.ComponentButton:
					column = new DataGridViewTextBoxColumn();
					break;
                case DataViewColumnType.MaskedTextBox:
                    column = new MaskedTextBoxColumn();
                    break;

                default:
					column = new DataGridViewTextBoxColumn();
					break;
			}

			column.Name = columnName; //使用名称 便于所用
			column.HeaderText = headerText;

			// A width of 0 sizes the column to its displayed cells; any other value is a fixed
			// width in pixels.
			if (columnWidth == 0) column.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
			else column.Width = columnWidth;

			// ReadOnly ends true if the type, isReadonly or the whole grid asks for it; e.g. a
			// TextBox column with isReadonly false on an editable grid stays editable.
			column.ReadOnly |= isReadonly | DataGrid.ReadOnly;

			DataGrid.Columns.Add(column);
			return column;
		}
		#endregion

		#region Properties

		/// <summary>
		/// VirtualDataSource
		/// </summary>
		public IList VirtualDataSource
		{
			get
			{
				// Created on first read, and again after null is set, so callers never get null.
				if (this.virtualDataSource == null) this.virtualDataSource = new ArrayList();
				return this.virtualDataSource;
			}
			set
			{
				this.virtualDataSource = value;
			}
		}

		/// <summary>
		/// Return Column
		/// </summary>
		/// <param name="columnName"></param>
		/// <returns></returns>
		public DataGridViewColumn GetColumn(string columnName)
		{
			return DataGrid.Columns[columnName];
		}

		/// <summary>
		/// Return Rows
		/// </summary>
		public DataGridViewRowCollection Rows
		{
			get
			{
				return DataGrid.Rows;
			}
		}

		/// <summary>
		/// ShowRowIndex
		/// </summary>
		public bool ShowRowIndex
		{
			get { return showRowIndex; }
			set
			{
				if (showRowIndex != value)
				{
					showRowIndex = value;
					if (showRowIndex) this.DataGrid.RowPostPaint += new DataGridViewRowPostPaintEventHandler(DataGrid_RowPostPaint);
					else DataGrid.RowPostPaint -= DataGrid_RowPostPaint;
				}
			}
		}

		protected virtual void DataGrid_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
			if (DataGrid.RowHeadersVisible)
			{
				// Mono's InheritedRowStyle is only the row's own style, without a font; the grid's default style stands in for it.
				DataGridViewCellStyle rowStyle = e.InheritedRowStyle.Font == null ? DataGrid.DefaultCellStyle : e.InheritedRowStyle;
				// Rows are numbered from 1 (RowIndex 0 draws "1"), centred in the row header, and
				// drawn in white on selected rows.
				TextRenderer.DrawText(e.Graphics,
					Convert.ToString(e.RowIndex + 1,
					System.Globalization.CultureInfo.CurrentUICulture),
					rowStyle.Font,
					new Rectangle(e.RowBounds.X, e.RowBounds.Y, DataGrid.RowHeadersWidth, e.RowBounds.Height),
					((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected) ? Color.White : rowStyle.ForeColor,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			}
		}

		/// <summary>
		/// SelectedRowIndex
		/// </summary>
		public int SelectedRowIndex
		{
			get
			{
				// Returns -1 when no row is selected; when several are selected it gives the first
				// entry in SelectedRows.
				if (DataGrid.SelectedRows.Count > 0) return DataGrid.SelectedRows[0].Index;
				else return -1;
			}
			set
			{
				// Out-of-range indexes, including -1, are ignored.
				if (DataGrid.Rows.Count > value && value > -1) DataGrid.Rows[value].Selected = true;
			}
		}

		/// <summary>
		/// SelectedRowIndexs
		/// </summary>
		public IEnumerable<int> SelectedRowIndexs
		{
			get {
				List<int> indexs = new List<int>();
				foreach (DataGridViewRow row in DataGrid.SelectedRows)
				{
					indexs.Add(row.Index);
				}
				return indexs;
			}
		}

		/// <summary>
		/// 显示页导航头 "第一页,上一页,下一页,末页,当前页"
		/// </summary>
		public bool ShowPageHead
		{
			get
			{
				// Reading this property is what wires the four page links to OnPageLinkClick,
				// once; the setter only shows or hides the panel.
				if (pageClickEvent == null) {
					pageClickEvent = new LinkLabelLinkClickedEventHandler(OnPageLinkClick);
					this.firstButton.LinkClicked += pageClickEvent;
					this.preButton.LinkClicked += pageClickEvent;
					this.nextButton.LinkClicked += pageClickEvent;
					this.lastButton.LinkClicked += pageClickEvent;
				}

				return showPageHead;
			}
			set
			{
				showPageHead = value;
				PagePanel.Visible = value;
			}
		}

		/// <summary>
		/// PrePageCount
		/// </summary>
		[Browsable(false)]
		public int PrePageCount
		{
			get
			{
				if (prePageCount == 0) {
					// Loaded once from the user property; a zero result falls back to 30 rows per
					// page, and setting 0 makes the next read load it again.
					prePageCount = ConvertHelper.GetInt(ServiceManager.SystemService.GetUserProperty("DataGridPageCount"));
					if (prePageCount == 0) prePageCount = 30;
				}
				return prePageCount;
			}
			set { prePageCount = value; }
		}

		/// <summary>
		/// 当前页
		/// </summary>
		[Browsable(false)]
		public int CurrentPage
		{
			get { return curPage; }
			set
			{
				// Ignored while the page head is hidden or the value is unchanged; values are
				// taken as given here, and OnPageLinkClick keeps them within 1..TotalPage.
				if (this.ShowPageHead && curPage != value)
				{
					curPage = value; //只有Pager.显示时，才允许所有属性生效
					ShowPageLabel();
					FirePageChangedEvent();
				}
			}
		}
		

		/// <summary>
		/// 按钮事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>

		private void OnPageLinkClick(Object sender, LinkLabelLinkClickedEventArgs args)
		{
			// E.g. on page 3 of 5, next sets 4 and previous sets 2; on page 1, previous changes
			// nothing, so no event fires. Any other sender is treated as the last-page link.
			if (sender == firstButton) { //第一页
				if(this.CurrentPage!=1)this.CurrentPage=1;
			} else if (sender == preButton) {  //前一页
				if (this.CurrentPage>1)this.CurrentPage-=1;
			} else if (sender == nextButton) { //下一页
				if (this.CurrentPage<this.TotalPage)this.CurrentPage+=1;
			} else {
				if (this.CurrentPage != this.TotalPage) this.CurrentPage = this.TotalPage;
			}
		}

		/// <summary>
		///  总页数
		/// </summary>
		[Browsable(false)]
		public int TotalPage
		{
			get { return totalPage; }
			set
			{
				// Only the label is refreshed; CurrentPage is not adjusted and no page-changed
				// event is raised.
				if (this.ShowPageHead)
				{
					totalPage = value;
					ShowPageLabel();
				}
			}
		}

		private void ShowPageLabel()
		{
			this.pageLabel.Text = string.Format("{0}/{1}", this.curPage, this.totalPage);
		}

		public event DataViewPageChangedHandle DataViewPageChanged;

		private void FirePageChangedEvent()
		{
			if (DataViewPageChanged != null) DataViewPageChanged(this);
		}

		#endregion

		#region 多表头支持
		/// <summary>
		/// 设置多表头支持
		/// </summary>
		/// <param name="values"></param>
		public void SetMulRowsHeader(string[,] values)
		{
			// The current header height becomes the height of each header row.
			this.SetMulRowsHeader(values, DataGrid.ColumnHeadersHeight);
		}

		/// <summary>
		/// 设置多表头支持
		/// </summary>
		/// <param name="values"></param>
		/// <param name="headerHeight"></param>
		public void SetMulRowsHeader(string[,] values, int headerHeight)
		{
			this.innerHeads = values;
			// The array's first dimension is the number of header rows; its second must cover
			// every grid column index, because painting reads innerHeads[row, column].
			headCount = innerHeads.GetLength(0);
			//自动高度会按单行文字重算（.NET自动时不理会设置的高度），多表头改为固定高度
			DataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			// E.g. two header rows at 25 pixels give a 50-pixel header.
			DataGrid.ColumnHeadersHeight = headCount * headerHeight;
			this.DataGrid.CellPainting += new DataGridViewCellPaintingEventHandler(DataGrid_CellPainting);
		}

		protected virtual void DataGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			// Only column header cells are drawn here; the top-left corner (ColumnIndex -1) and
			// data cells paint normally.
			if (e.RowIndex == -1 && e.ColumnIndex >= 0)
			{
				Brush gridBrush = new SolidBrush(DataGrid.GridColor);
				Brush backBrush = new SolidBrush(e.CellStyle.BackColor);
				Pen gridLinePen = new Pen(gridBrush);

				e.Graphics.FillRectangle(backBrush, e.CellBounds);

				// Integer division happens before the float conversion, so a 50-pixel header with
				// 3 rows gives bands of 16.
				float cellHeaderHeight = DataGrid.ColumnHeadersHeight / headCount;
				// One band per header row; text is drawn once per merged block, while its
				// bottom-right cell is painted, into the whole block's rectangle. E.g. with row 0
				// {"A","A"}, "A" is centred across both columns when column 1 is painted.
				for (int i = 0; i < headCount; i++)
				{     //绘制外框和标题
					RectangleF cellBounds = new RectangleF(e.CellBounds.Left - 1, e.CellBounds.Top + cellHeaderHeight * i, e.CellBounds.Width, cellHeaderHeight - 1);
					if (i == 0) e.Graphics.DrawLine(gridLinePen, cellBounds.X, cellBounds.Y, cellBounds.Right, cellBounds.Y);                       //初始化是第一个头显示

					// Lines are drawn only at block edges: on the left where the text differs from
					// the column to the left, and at the bottom where it differs from the row
					// below, so equal texts read as one cell.
					if (IsLeftHeaderCell(i, e.ColumnIndex)) e.Graphics.DrawLine(gridLinePen, cellBounds.X, cellBounds.Y, cellBounds.X, cellBounds.Bottom);  //当此列不等于上一列时显示边框
					if (e.ColumnIndex == DataGrid.Columns.Count - 1) e.Graphics.DrawLine(gridLinePen, cellBounds.Right, cellBounds.Y, cellBounds.Right, cellBounds.Bottom);   //最后一列显示边框
					if (IsBottomHeaderCell(i, e.ColumnIndex)) e.Graphics.DrawLine(gridLinePen, cellBounds.X, cellBounds.Bottom, cellBounds.Right, cellBounds.Bottom);            //当此行不等于下一行时显示边框

					//绘出文本
					if (IsRightHeaderCell(i, e.ColumnIndex) && IsBottomHeaderCell(i, e.ColumnIndex))                   //当单元格相当于或者多行相当时显示文本
						TextRenderer.DrawText(e.Graphics, innerHeads[i, e.ColumnIndex],
							e.CellStyle.Font,
							GetHeaderCellRect(i, e.ColumnIndex),
							e.CellStyle.ForeColor,
							TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
				}
				gridBrush.Dispose();
				backBrush.Dispose();
				gridLinePen.Dispose();
				// Marks the cell as handled so the grid does not paint its own header over this
				// drawing.
				e.Handled = true;
			}
		}

		private bool IsTopHeaderCell(int row, int col)
		{
			return (row == 0 || innerHeads[row, col] != innerHeads[row - 1, col]);
		}

		private bool IsLeftHeaderCell(int row, int col)
		{
			return (col == 0 || innerHeads[row, col] != innerHeads[row, col - 1]);
		}

		private bool IsRightHeaderCell(int row, int col)
		{
			return (col == DataGrid.Columns.Count - 1 || innerHeads[row, col] != innerHeads[row, col + 1]);
		}

		private bool IsBottomHeaderCell(int row, int col)
		{
			return (row == headCount - 1 ||
				innerHeads[row, col] != innerHeads[row + 1, col]);
		}

		private Rectangle GetHeaderCellRect(int row, int col)
		{
			return InnerHeaderCellGetRect(row, col, row, col);
		}

		private Rectangle InnerHeaderCellGetRect(int orow, int ocol, int row, int col)
		{
			// Walks up, then left, through equal texts to the block's top-left cell, while orow
			// and ocol keep the cell being painted.
			if (!IsTopHeaderCell(row, col)) return InnerHeaderCellGetRect(orow, ocol, row - 1, col);
			else if (!IsLeftHeaderCell(row, col)) return InnerHeaderCellGetRect(orow, ocol, row, col - 1);
			else
			{
				//右端对齐正在绘制的列ocol，横向滚动已计入；隐藏的列不占宽度
				int x = DataGrid.GetCellDisplayRectangle(ocol, -1, false).Right;
				int j = 0;

				int width = 0;
				j = col;
				// Sums visible widths from the block's left column to ocol; e.g. widths 80 and 60
				// for columns 0 and 1 give 140, so the block starts 140 pixels left of column 1's
				// right edge.
				for (; j <= ocol; j++) if (DataGrid.Columns[j].Visible) width += DataGrid.Columns[j].Width;

				int rowHeight = DataGrid.ColumnHeadersHeight / this.headCount;
				// Y counts whole bands from the header's top, and the height spans from the
				// block's top row down to orow.
				return new Rectangle(x - width, rowHeight * row, width, rowHeight * (orow - row + 1));
			}
		}
		#endregion
	}
}
