/*
 * A Windows Forms control whose paint override only calls the base Control's OnPaint.
 */
using System.Windows.Forms;

namespace Wit.Window.Controls.ChartView {
	/// <summary>
	/// PolylineChart 的摘要说明。
	/// </summary>
	public class PolylineChart : Control {
		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint (e);
		}
	}
}
