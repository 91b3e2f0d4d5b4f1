namespace Wit.Window.Controls.ChartView {
	/// <summary>
	/// BarChart 的摘要说明。
	/// </summary>
	class BarChart {
		/// <summary>
		/// Has no members beyond an empty constructor.
		/// </summary>
		public BarChart() {
		}
	}
}
