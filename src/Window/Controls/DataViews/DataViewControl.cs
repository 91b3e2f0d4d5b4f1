/*
 * A DataGrid subclass that owns its own DataTable and a single table style. AddColumn creates a
 * column style of the requested kind together with a matching table column and gives each one a
 * running index. ReSize lays out column widths, reading an initWidth below 1 as a fraction of the
 * usable width. An optional page header keeps curPage and totalPage and raises
 * DataViewPageChanged, but the control does not split the data into pages itself. Mouse, key and
 * current-cell overrides turn clicks into whole-row selection and raise double-click, right-click
 * and row-changed events. Row helpers go through the CurrencyManager, so their indexes follow the
 * view's order. DataViewComponentButtonColumn draws component values with an image.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;
using Wit.Coders;
using Wit.Services;

namespace Wit.Window.Controls.DataViews
{
	/// <summary>
	/// 事件。
	/// </summary>
	public delegate void DataViewDoubleClickHandle(object sender, DataGrid.HitTestInfo hitTest);
	public delegate void DataViewRightClickHandle(object sender, DataGrid.HitTestInfo hitTest);
	public delegate void DataViewPageChangedHandle(object sender);
	/// <summary>
	/// The row argument is the previously current row index, which is what OnCurrentCellChanged
	/// passes.
	/// </summary>
	public delegate void DataViewRowChangedHandle(object sender, int row);

	/// <summary>
	/// 描述数据列的类型。
	/// </summary>
	public enum DataViewColumnType {
		Label,					//标签列
		TextBox,				//文本框列
		TextArea,				//自动新行文本框列
		TextBoxButton,	//按钮文本框列
		ComboBox,			//组合列
		CheckBox,			//复选列
		DateTime,			//时间列
		Image,				//图片列
		Button,					//按钮列
		Component,		//控件列
		ComponentButton,		//控件按钮列
		/// <summary>
		/// AddColumn's switch has no case for this value, so it produces a plain label column
		/// through the default branch.
		/// </summary>
		MaskedTextBox,		//掩码文本框列
	}

	public class DataViewControl : DataGrid
	{
		public const int WM_LBUTTONDOWN = 513; // 0x0201
		public const int WM_LBUTTONUP = 514; // 0x0202
		public const int WM_KEYDOWN = 256; // 0x0100

		public event DataViewDoubleClickHandle DataViewDoubleClick;
		public event DataViewRightClickHandle DataViewRightClick;
		public event DataViewPageChangedHandle DataViewPageChanged;
		public event DataViewRowChangedHandle DataViewRowChanged;

		private bool isMulSelect = true;								//是否可以选择多行
		private bool isAutoSize = true;								//自动调整列宽
		private DataGridTableStyle gridStyle = null;		//表格
		/// <summary>
		/// The index handed to the next column. It only ever increases, and ClearAll leaves it
		/// unchanged.
		/// </summary>
		private int columnIndex = 0;									//列索引
		private bool showPageHead = false;						//是否显示翻页控件
		private PageHeadPanel pageHeadPanel;					//翻页控件
		private LinkLabelLinkClickedEventHandler pageClickEvent;//翻页事件
		/// <summary>
		/// Pages are numbered from 1. The pair is shown in the page header as "current/total", for
		/// example "3/10".
		/// </summary>
		private int curPage = 1;										//当前页
		private int totalPage = 1;									//总页数
		private int prePageCount = 26;								//每页行数
		private DataTable defaultTable;								//表格数据源
		/// <summary>
		/// -1 means no row has been current yet. The value is reported as the old row when the
		/// current row moves.
		/// </summary>
		private int curRow = -1;											//当前选定行

		/// <summary>
		/// 新建一个DataGrid控件实例。
		/// </summary>
		public DataViewControl()
		{
			//设计控件显示样式
			this.SizeChanged += new EventHandler(OnDataViewSizeChanged);
			this.BackgroundColor = Color.White;
			gridStyle = new DataGridTableStyle();
			gridStyle.AlternatingBackColor = Color.WhiteSmoke;
			// The new style and the new table both have an empty name, so the style applies to the
			// default table. The Table setter renames the style to match any table assigned later.
			TableStyles.Add(gridStyle);
			this.CaptionVisible = false;
			// The row header stays hidden until the first column exists; ReSize then widens it to
			// 20.
			this.RowHeaderWidth = 0;

			//创建数据原
			defaultTable = new DataTable();
			// Turning AllowNew off hides the grid's blank append row. The AddDataRow overloads
			// switch it on only around their own adds.
			defaultTable.DefaultView.AllowNew = false;
			this.DataSource = defaultTable;
		}

		/// <summary>
		/// 控件详细样式。
		/// </summary>
		[Browsable(false)]
		public new GridTableStylesCollection TableStyles
		{
			get {
				return base.TableStyles;
			}
		}

		/// <summary>
		/// 添加一个列。
		/// </summary>
		/// <param name="column">列。</param>
		/// <param name="contentType">内容类型。</param>
		/// <returns></returns>
		public DataViewColumn AddColumn(DataViewColumn column, Type contentType) {
			// For a column built by the caller, this overload sets the index and registers the
			// style. It takes the table column's name from column.MappingName and does not touch
			// ReadOnly.
			column.columnIndex = this.columnIndex;
			this.columnIndex++;
			gridStyle.GridColumnStyles.Add(column);
			// The current pixel Width becomes initWidth, so a width of 1 or more is kept fixed by
			// ReSize, while a width of 0 would be read as a zero fraction.
			column.initWidth = column.Width;
			defaultTable.Columns.Add(column.MappingName, contentType);
			ReSize();
			return column;
		}

		/// <summary>
		/// 添加一个标签式列。
		/// </summary>
		/// <param name="mappingName">映射字段。</param>
		/// <param name="headerText">列头。</param>
		/// <param name="columnWidth">列宽。</param>
		/// <returns></returns>
		public DataViewColumn AddColumn(string mappingName, string headerText, double columnWidth) {
			// This overload produces a read-only label column whose table column has the default
			// type.
			return AddColumn(mappingName, headerText, columnWidth, DataViewColumnType.Label, null, true);
		}

		public DataViewColumn AddColumn(string mappingName, string headerText, double columnWidth, Type contentType) {
			return AddColumn(mappingName, headerText, columnWidth, DataViewColumnType.Label, contentType, true);
		}

		public DataViewColumn AddColumn(string mappingName, string headerText, double columnWidth
			, DataViewColumnType columnType) {
			return AddColumn(mappingName, headerText, columnWidth, columnType, null, true);
		}

		public DataViewColumn AddColumn(string mappingName, string headerText, double columnWidth
			, DataViewColumnType columnType, bool isReadonly) {
			return AddColumn(mappingName, headerText, columnWidth, columnType, null, isReadonly);
		}

		public DataViewColumn AddColumn(string mappingName, string headerText, double columnWidth
			, DataViewColumnType columnType, Type contentType, bool isReadonly) {
			DataViewColumn c = null;

			// Chooses the column-style class for the requested kind. Every constructor receives
			// the index that this column will take.
			switch(columnType) {
				case DataViewColumnType.Label:
					c = new DataViewColumn(this.columnIndex);
					break;
				case DataViewColumnType.TextBox:
					c = new DataViewTextBoxColumn(this.columnIndex);
					break;
				case DataViewColumnType.TextArea:
					c = new DataViewTextBoxColumn(this.columnIndex);
					(c as DataViewTextBoxColumn).TextBox.Multiline = true;
					break;
				case DataViewColumnType.TextBoxButton:
					c = new DataViewTextBoxButtonColumn(this.columnIndex);
					break;
				case DataViewColumnType.ComboBox:
					c = new DataViewComboBoxColumn(this.columnIndex);
					break;
				case DataViewColumnType.CheckBox:
					c = new DataViewCheckBoxColumn(this.columnIndex);
					break;
				case DataViewColumnType.DateTime:
					c = new DataViewDateTimeColumn(this.columnIndex);
					break;
				case DataViewColumnType.Image:
					c = new DataViewImageColumn(this.columnIndex);
					break;
				case DataViewColumnType.Button:
					c = new DataViewButtonColumn(this.columnIndex);
					break;
				case DataViewColumnType.Component:
					c = new DataViewComponentColumn(this.columnIndex);
					break;
				case DataViewColumnType.ComponentButton:
					c = new DataViewComponentButtonColumn(this.columnIndex);
					break;
				default:
					c = new DataViewColumn(this.columnIndex);
					break;
			}
			
			columnIndex++;
			c.HeaderText = headerText;
			c.MappingName = mappingName;
			// Width takes the truncated value, while initWidth keeps the exact one. For example,
			// 0.25 gives Width 0 until ReSize makes it 25% of the usable width (100 of 400), and
			// 150 stays fixed at 150 pixels.
			c.Width = (int)columnWidth;
			c.initWidth = columnWidth;
			// The column is read-only if requested or if the grid is read-only at this moment.
			// Setting the grid's ReadOnly to false later clears this flag on every column.
			c.ReadOnly = isReadonly || this.ReadOnly;

			gridStyle.GridColumnStyles.Add(c);
			// With no content type, DataTable creates the column as string.
			if(contentType == null) defaultTable.Columns.Add(mappingName);
			else defaultTable.Columns.Add(mappingName, contentType);
			ReSize();
			return c;
		}

		/// <summary>
		/// 表格样式。
		/// </summary>
		[Browsable(false)]
		public DataGridTableStyle DataGridStyle
		{
			get {
				return gridStyle;
			}
		}

		/// <summary>
		/// 表格内容。
		/// </summary>
		[Browsable(false)]
		public DataTable Table
		{
			get {
				return defaultTable;
			}
			// The table style takes the new table's name so the grid keeps its column styles for it.
			set {
				defaultTable = value;
				defaultTable.DefaultView.AllowNew = false;
				gridStyle.MappingName = value.TableName;
				this.DataSource = value;
			}
		}

		/// <summary>
		/// 获得或设置表格内容排序列。
		/// </summary>
		public string Sort {
			set {
				defaultTable.DefaultView.Sort = value;
			}
			get {
				return defaultTable.DefaultView.Sort;
			}
		}

		/// <summary>
		/// 获取一个新行。
		/// </summary>
		/// <returns></returns>
		public DataRow NewDataRow()
		{
			// Clearing the sort keeps the view in insertion order, so the new row appears last
			// instead of at its sorted position. The row is added with default values and the
			// caller fills it in afterwards.
			defaultTable.DefaultView.Sort = "";
			DataRow row = Table.NewRow();
			AddDataRow(row);
			return row;
		}

		/// <summary>
		/// 通过数组添加新行。
		/// </summary>
		/// <param name="values"></param>
		public void AddDataRow(object[] values)
		{
			// The values fill the columns in order, and AllowNew is switched back off so the
			// append row stays hidden.
			defaultTable.DefaultView.AllowNew = true;
			defaultTable.Rows.Add(values);
			defaultTable.DefaultView.AllowNew = false;
		}

		/// <summary>
		/// 指定新行添加。
		/// </summary>
		/// <param name="row"></param>
		public void AddDataRow(DataRow row)
		{
			defaultTable.DefaultView.AllowNew = true;
			defaultTable.Rows.Add(row);
			defaultTable.DefaultView.AllowNew = false;
		}

		/// <summary>
		/// 指定新行添加。
		/// </summary>
		/// <param name="row"></param>
		public void InsertDataRow(DataRow row, int pos)
		{
			// A position past the end appends the row. AcceptChanges then commits every pending
			// change in the table, not just this insertion.
			defaultTable.Rows.InsertAt(row, pos);
			defaultTable.AcceptChanges();
		}

		/// <summary>
		/// 获得某列。
		/// </summary>
		/// <param name="mappingName"></param>
		/// <returns></returns>
		public DataViewColumn GetColumn(string mappingName)
		{
			// A linear, case-sensitive search over the column styles that returns null when no
			// name matches. The foreach cast expects every style to be a DataViewColumn, as
			// AddColumn ensures.
			foreach(DataViewColumn column in gridStyle.GridColumnStyles) {
				if(column.MappingName == mappingName) return column;
			}
			return null;
		}

		/// <summary>
		/// 设置排序列。
		/// </summary>
		/// <param name="field">列名</param>
		public void SetSortField(string field)
		{
			// Has the same effect as setting Sort.
			Table.DefaultView.Sort = field;
		}

		/// <summary>
		/// 是否只读。如果为只读，则按列定义的属性确定列只读属性（DataViewComboBoxColumn）。
		/// </summary>
		public new bool ReadOnly {
			get {
				return base.ReadOnly;
			}
			set {
				base.ReadOnly = value;
				// Switching read-only off also clears the flag on every column, including columns
				// created read-only. Switching it on leaves the column flags alone, because the
				// grid-wide flag already blocks editing.
				if(!value) {
					foreach(DataGridColumnStyle cs in this.DataGridStyle.GridColumnStyles)
						cs.ReadOnly = false;
				}
			}
		}
		
		/// <summary>
		/// 获得或设置一个值表示是否支持多选。
		/// </summary>
		public bool IsMulSelect
		{
			get {
				return isMulSelect;
			}
			set {
				isMulSelect = value;
			}
		}

		/// <summary>
		/// 获得或设置一个值表示是否自动调整列宽。
		/// </summary>
		public bool IsAutoSize
		{
			get {
				return isAutoSize;
			}
			set {
				isAutoSize = value;
			}
		}

		/// <summary>
		/// 清空所有数据。
		/// </summary>
		public void ClearAll()
		{
			// Only the column styles, rows and columns are removed. The table style stays
			// registered and columnIndex keeps counting.
			this.DataGridStyle.GridColumnStyles.Clear();
			this.Table.Clear();
			this.Table.Columns.Clear();
		}

		/// <summary>
		/// 获取所有选择行的位置。
		/// </summary>
		[Browsable(false)]
		public IEnumerable<int> SelectedRowIndexs
		{
			get {
				List<int> rows = new List<int>();
				// The CurrencyManager lists the bound view, so i is a position in the view's
				// sorted order, not an index into DataTable.Rows.
				CurrencyManager cm = (CurrencyManager)this.BindingContext[this.DataSource, this.DataMember];
				for(int i = 0; i < cm.List.Count; i++) {
					if(this.IsSelected(i)) rows.Add(i);
				}
				// When no row is highlighted, the current row counts as the selection. The result
				// is empty only when there is no current row.
				if(rows.Count == 0 && this.CurrentRowIndex > -1) rows.Add(this.CurrentRowIndex);
				return rows;
			}
		}

		/// <summary>
		/// 获取当前行。
		/// </summary>
		[Browsable(false)]
		public DataRow SelectedRow
		{
			get {
				if(this.CurrentRowIndex == -1) return null;
				CurrencyManager cm = (CurrencyManager)this.BindingContext[this.DataSource, this.DataMember];
				// The current position is a DataRowView, and its underlying DataRow is returned.
				return ((DataRowView)cm.Current).Row;
			}
		}

		/// <summary>
		/// 获取当前选择的行。
		/// </summary>
		[Browsable(false)]
		public IEnumerable<DataRow> SelectedRows
		{
			get {
				List<DataRow> rows = new List<DataRow>();
				CurrencyManager cm = (CurrencyManager)this.BindingContext[this.DataSource, this.DataMember];
				for(int i = 0; i < cm.List.Count; i++){
					if(this.IsSelected(i)) rows.Add((cm.List[i] as DataRowView).Row);
				}
				// This is the same fallback as SelectedRowIndexs: with nothing highlighted, the
				// current row alone is returned.
				if(rows.Count == 0 && this.CurrentRowIndex > -1) rows.Add((cm.Current as DataRowView).Row);
				return rows;
			}
		}

		/// <summary>
		/// 去除当前选择的行。
		/// </summary>
		public void RemoveSelectedRows()
		{
			// Nothing is removed when there is no current row, even if rows are highlighted.
			if(this.CurrentRowIndex == -1) return;
			List<int> rowIndexs = new List<int>(SelectedRowIndexs);
			CurrencyManager cm = (CurrencyManager)this.BindingContext[this.DataSource, this.DataMember];
			// Indexes arrive in ascending order, so removing from the last one backwards keeps the
			// lower positions valid. For selections 1 and 3, position 3 goes first and then 1.
			for(int i = rowIndexs.Count-1; i >=0; i--) cm.RemoveAt(rowIndexs[i]);
			// Committing turns the removed rows from Deleted into gone. It also commits any other
			// pending edits in the table.
			Table.AcceptChanges();
		}

		/// <summary>
		/// 去除当前行。
		/// </summary>
		public void RemoveCurrentRow()
		{
			if(this.CurrentRowIndex == -1) return;
			CurrencyManager cm = (CurrencyManager)this.BindingContext[this.DataSource, this.DataMember];
			DataRow row = ((DataRowView)cm.Current).Row;
			// Delete marks the row as deleted, and the AcceptChanges that follows removes it from
			// the table together with committing all other changes.
			row.Delete();
			Table.AcceptChanges();
		}

		/// <summary>
		/// 获得或设置一个值。表示是否允许排序。
		/// </summary>
		public new bool AllowSorting{
			get {
				return base.AllowSorting;
			}
			set {
				base.AllowSorting = value;
				// The flag is set on both the grid and its table style, since the table style's
				// setting governs the columns it maps.
				this.DataGridStyle.AllowSorting = value;
			}
		}

		/// <summary>
		/// 选择行。
		/// </summary>
		/// <param name="index"></param>
		public void SelectRow(int index)
		{
			// Negative indexes, such as a CurrentRowIndex of -1, are ignored.
			if(index > -1) Select(index);
		}

		/// <summary>
		/// 模拟左键单击行标。
		/// </summary>
		public void SelectRowHeader(int index)
		{
			//Force row selection when any cell clicked
			Rectangle rect = this.GetCellBounds(index, 0);
			// The click point is just left of the cell inside the row header, clamped to at least
			// (13, 4); the left-button press and release go straight to the grid's mouse handlers.
			MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, Math.Max(13, rect.Left - 4), Math.Max(4, rect.Top + 4), 0);

			OnMouseDown(click);
			OnMouseUp(click);
		}

		/// <summary>
		/// 获得或设置一个值表示是否显示翻页栏。
		/// </summary>
		public bool ShowPageHead
		{
			get {
				return showPageHead;
			}
			set {
				showPageHead = value;
				// Setting the flag to true creates the panel at most once. Setting it back to
				// false leaves the panel in place and only changes the flag, which disables later
				// page updates.
				if(showPageHead) AddPageHead();
			}
		}

		/// <summary>
		/// 每页行数。
		/// </summary>
		[Browsable(false)]
		public int PrePageCount {
			get {
				return prePageCount;
			}
			set {
				prePageCount = value;
			}
		}

		/// <summary>
		/// 当前页。
		/// </summary>
		[Browsable(false)]
		public int CurrentPage {
			get {
				return curPage;
			}
			set {
				// The value is applied only while the header is shown and differs from the current
				// page. There is no range check here; OnPageLinkClick keeps it between 1 and
				// TotalPage.
				if(ShowPageHead && this.curPage != value) {
					this.curPage = value;
					pageHeadPanel.pageLabel.Text = curPage.ToString() + "/" + totalPage;
					pageHeadPanel.Refresh();
					FirePageChangedEvent();
				}
			}
		}
		
		//增加页空制件
		private void AddPageHead()
		{
			if(pageHeadPanel == null) {
				pageHeadPanel = new PageHeadPanel();
				// Showing the caption gives the grid a strip at the top where the page panel sits.
				this.CaptionVisible = true;
				this.Controls.Add(pageHeadPanel);
				// The panel goes in the top-right corner, 5 pixels from the edge, and ReSize
				// repeats this on every size change.
				pageHeadPanel.Location = new Point(this.Width - pageHeadPanel.Width - 5, 3);
				pageClickEvent = new LinkLabelLinkClickedEventHandler(OnPageLinkClick);
				pageHeadPanel.firstLink.LinkClicked += pageClickEvent;
				pageHeadPanel.preLink.LinkClicked += pageClickEvent;
				pageHeadPanel.nextLink.LinkClicked += pageClickEvent;
				pageHeadPanel.lastLink.LinkClicked += pageClickEvent;
			}
		}
		//改变大小，调整控件位置
		private void OnDataViewSizeChanged(object sender, EventArgs agrs)
		{
			ReSize();
		}

		//重新计算大小
		public void ReSize() {
			// When ShowPageHead is true, pageHeadPanel exists, because the setter created it.
			if(ShowPageHead)
				pageHeadPanel.Left = this.Width - pageHeadPanel.Width - 5;
			int columns = this.gridStyle.GridColumnStyles.Count;
			// Once columns exist, a hidden row header is widened to 20 pixels. A nonzero width is
			// left as set.
			if(columns > 0 && this.RowHeaderWidth == 0) RowHeaderWidth = 20;
			if(this.IsAutoSize) {
				int allWidth = 0;
				// The usable width is the grid width minus the row header and 4 pixels. For
				// example, a width of 424 with a 20-pixel header leaves 400.
				int columnWidth = this.Width - RowHeaderWidth - 4;
				for(int i=0; i<columns; i++) {
					DataViewColumn column = this.gridStyle.GridColumnStyles[i] as DataViewColumn;
					// An initWidth below 1 is a fraction of the usable width, so 0.3 of 400 gives
					// 120, truncated toward zero. Values of 1 or more are fixed pixel widths.
					if(column.initWidth < 1D) column.Width = (int)(columnWidth * column.initWidth);
					else column.Width = (int)(column.initWidth);
					allWidth += column.Width;
					// The last column takes any leftover width but one pixel, or gives up one pixel when the
					// columns fill the grid exactly, so the columns end one pixel short of the edge (Mono's
					// DataGrid fails scrolling to a last column that ends on the very edge); columns wider
					// in total are not shrunk.
					if(i == columns - 1 && allWidth <= columnWidth)
						column.Width += (columnWidth - allWidth - 1);
				}
			}
		}

		/// <summary>
		/// The branch is chosen by sender, and any link other than first, previous or next is
		/// treated as last. Every change goes through CurrentPage, so DataViewPageChanged fires
		/// only when the page actually changes.
		/// </summary>
		private void OnPageLinkClick(object sender, LinkLabelLinkClickedEventArgs args) {
			//翻页事件处理
			if(sender == pageHeadPanel.firstLink) {
				if(CurrentPage != 1) CurrentPage = 1;
			}
			else if(sender == pageHeadPanel.preLink) {
				if(CurrentPage > 1) CurrentPage--;
			}
			else if(sender == pageHeadPanel.nextLink) {
				if(CurrentPage < TotalPage) CurrentPage++;
			}
			else {
				if(CurrentPage != TotalPage) CurrentPage = TotalPage;
			}
		}

		/// <summary>
		/// 总页数。
		/// </summary>
		[Browsable(false)]
		public int TotalPage {
			get {
				return totalPage;
			}
			set {
				// The value is ignored while the header is hidden, and shrinking it does not pull
				// curPage back into range.
				if(ShowPageHead) {
					totalPage = value;
					pageHeadPanel.pageLabel.Text = curPage.ToString() + "/" + totalPage;
					pageHeadPanel.Refresh();
				}
			}
		}
		
		private void FirePageChangedEvent() {
			// Raised synchronously after the header label has been refreshed. Handlers read
			// CurrentPage to find the new page.
			if(DataViewPageChanged != null) DataViewPageChanged(this);
		}
		
		//按键处理，将回车对应为右键。
		protected override bool ProcessDialogKey(Keys keyData){
			// Return and Tab are sent as a Right arrow keystroke, and Delete as Backspace, through
			// SendKeys to the active window. Returning true stops the grid from handling the
			// original key. Modified keys such as Shift+Tab do not match and go to the base
			// handler.
			if(keyData == Keys.Return || keyData == Keys.Tab){
				SendKeys.Send("{RIGHT}");
				return true;
			}
			else if(keyData == Keys.Delete) {
				SendKeys.Send("{BACKSPACE}");
				return true;
			}
			else return base.ProcessDialogKey (keyData);
		}

		//当前行改变
		protected override void OnCurrentCellChanged(EventArgs e)
		{
			base.OnCurrentCellChanged(e);
			// Each time the current cell moves, a row-header click is simulated so the whole row
			// is highlighted.
			SelectRowHeader(CurrentRowIndex);

			// Handlers receive the previous row index, which is -1 the first time. They read
			// CurrentRowIndex to get the new row.
			if(curRow != CurrentRowIndex) {
				if(DataViewRowChanged != null) DataViewRowChanged(this, curRow);
				curRow = CurrentRowIndex;
			}
		}

		//鼠标事件
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// The hit test runs after the base handler on the same click point and is passed
			// unchanged to the event handlers.
			DataGrid.HitTestInfo hitTest = this.HitTest(e.X, e.Y);
			//选择非只读行
			if(hitTest.Type == DataGrid.HitTestType.Cell)
				if(this.ReadOnly || TableStyles[0].GridColumnStyles[hitTest.Column].ReadOnly)
					SelectRow(hitTest.Row);
			//事件处理
			if(e.Button == MouseButtons.Right) { 
				if(DataViewRightClick != null) DataViewRightClick(this, hitTest);
			}
			else if(e.Clicks == 2 && DataViewDoubleClick != null) {
				DataViewDoubleClick(this, hitTest);
			}
		}
	}

	/// <summary>
	/// 具有控件的按钮列。
	/// </summary>
	public class DataViewComponentButtonColumn : DataViewButtonColumn
	{
		/// <summary>
		/// Raised once for each painted cell. A handler can set CustomDrawing and replace the
		/// brushes or font used for that cell.
		/// </summary>
		public event FormatCellEventHandler FormatCellEvent;

		private bool isShowImage = true;

		public DataViewComponentButtonColumn(int column) : base(column) {}

		//返回单元格文本
		protected override string GetContentText(CurrencyManager source, int rowNum) {
			string content = NullText;
			try{
				// A null or DBNull value shows NullText.
				if(GetColumnValueAtRow(source, rowNum) == DBNull.Value || GetColumnValueAtRow(source, rowNum) == null)
					content = NullText;
				else {
					// A value that is not an IComponent becomes null here, its ToString throws,
					// and the catch below leaves NullText. The same happens for any other
					// exception.
					IComponent component = GetColumnValueAtRow(source, rowNum) as IComponent;
					content = component.ToString();
				}
			}
			catch{}
			return content;
		}

		public bool IsShowImage
		{
			get {
				return isShowImage;
			}
			set {
				isShowImage = value;
			}
		}

		//重绘单元格
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			bool drawed = false;//绘制标志
			// This method owns the image it fetches and disposes it at the end, so each paint
			// fetches a new one. No image is fetched when IsShowImage is false.
			IComponent component = GetColumnValueAtRow(source, rowNum) as IComponent;
			Image image = null;
			if(component != null && IsShowImage)
				image = ServiceManager.ResourceService.GetComponentImage(component);
			if(alignToRight) ContentAlignment.FormatFlags = StringFormatFlags.DirectionRightToLeft;

			if(FormatCellEvent != null) {
				DataViewFormatCellEventArgs se = new DataViewFormatCellEventArgs(
					rowNum, columnIndex, DataGridTableStyle.DataGrid.Font, backBrush, foreBrush);
				FormatCellEvent(this, se);
				// The assignment records whether the handler chose custom drawing. When it did
				// not, the default path below draws the cell.
				if(drawed = se.CustomDrawing) {
					g.FillRectangle(se.BackBrush, bounds);
					if(image != null) {
						// The image is centred vertically: for a 20-pixel cell and a 16-pixel
						// image it is drawn 2 pixels down. The text bounds then start after the
						// image.
						g.DrawImage(image, bounds.X, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
						bounds.Offset(image.Width, 0);
						bounds.Width -= image.Width;
					}
					g.DrawString(GetContentText(source, rowNum), se.TextFont, se.ForeBrush, bounds, ContentAlignment);
				}
				// A font the handler substituted is disposed after use, so the handler hands over
				// a font instance that nothing else shares.
				if(se.TextFont != DataGridTableStyle.DataGrid.Font) se.TextFont.Dispose();
			}

			if(!drawed) {
				g.FillRectangle(backBrush, bounds);
				if(image != null) {
					g.DrawImage(image, bounds.X, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
					bounds.Offset(image.Width, 0);
					bounds.Width -= image.Width;
				}
				// The default path uses the grid's font and the brushes passed in by the grid.
				g.DrawString(GetContentText(source, rowNum), DataGridTableStyle.DataGrid.Font, foreBrush, bounds, ContentAlignment);
			}

			if(image != null) image.Dispose();
		}

	}
}
