namespace Wit.Window.Controls.DataViews
{
	/// <summary>
	/// 表示一个单元格选定事件。
	/// </summary>
	public class CellSelectedEventArgs : System.EventArgs {
		/// <summary>
		/// Column and row are stored as given, with no range check.
		/// </summary>
		internal int cp ;
		internal int rp ;
		/// <summary>
		/// 以选定的行和列初始化事件参数。
		/// </summary>
		public CellSelectedEventArgs(int r , int c) {
			this.rp = r ;
			this.cp = c ;
		}
		/// <summary>
		/// 获取当前选定的列。
		/// </summary>
		public int Column {
			get{ return cp ;}
		}
		/// <summary>
		/// 获取当前选定的行。
		/// </summary>
		public int Row {
			get{ return rp ;}
		}		
	}
}
