namespace Wit.Window.Controls.DataViews
{
	/// <summary>
	/// 表示一个单元格选定事件。
	/// </summary>
	public class CellSelectedEventArgs : System.EventArgs {
		/// <summary>
		/// Column and row are stored as given, with no range check.
		/// </summary>
		internal int column ;
		internal int row ;
		/// <summary>
		/// 以选定的行和列初始化事件参数。
		/// </summary>
		public CellSelectedEventArgs(int row , int column) {
			this.row = row ;
			this.column = column ;
		}
		/// <summary>
		/// 获取当前选定的列。
		/// </summary>
		public int Column {
			get{ return column ;}
		}
		/// <summary>
		/// 获取当前选定的行。
		/// </summary>
		public int Row {
			get{ return row ;}
		}		
	}
}
