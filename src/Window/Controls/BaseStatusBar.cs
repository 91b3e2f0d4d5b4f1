/*
 * Status strip with three labels: a left indicator, a message panel that takes the spare width,
 * and a clock. A one-second timer writes the time into the clock and clears the message, so a
 * message shows only until the next tick. Session state changes from the WitSession singleton turn
 * the indicator blue and show the state text as the message. Dispose removes that subscription so
 * the singleton no longer holds a reference to the bar.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Wit.Window.Controls
{
	public class BaseStatusBar: StatusStrip
	{
        private System.Windows.Forms.ToolStripStatusLabel stateBarPanel1;
        private System.Windows.Forms.ToolStripStatusLabel stateBarPanel2;
        private System.Windows.Forms.ToolStripStatusLabel stateBarPanel3;
        private Timer timer1 = new Timer();

		public BaseStatusBar()
		{
			this.Name = "mainstateBar";

			stateBarPanel3=new System.Windows.Forms.ToolStripStatusLabel();
			stateBarPanel3.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.None;
			stateBarPanel3.BorderStyle = System.Windows.Forms.Border3DStyle.Flat;
			stateBarPanel3.Text = "";
			stateBarPanel3.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;

            stateBarPanel1 = new System.Windows.Forms.ToolStripStatusLabel();
			stateBarPanel1.BorderSides = ToolStripStatusLabelBorderSides.All;
            stateBarPanel1.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            // Spring gives this panel whatever width the indicator and clock panels leave over.
            stateBarPanel1.Spring = true;
			stateBarPanel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			stateBarPanel2=new System.Windows.Forms.ToolStripStatusLabel();
			stateBarPanel2.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            stateBarPanel2.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;

			// The order in this array sets the left-to-right order: indicator, message, clock.
			this.Items.AddRange(new ToolStripItem[] {stateBarPanel3,
														   stateBarPanel1,
														   stateBarPanel2});
			// The timer starts in the constructor, so the clock runs by default, but its text
			// stays empty until the first tick. ShowTime turns it on or off.
			timer1.Enabled = true; 
			timer1.Interval = 1000;
			timer1.Tick += new System.EventHandler(timer1_Tick);

			WitSession.Instance.SessionStateChanged += new SessionStateChangedHandle(OnSessionStateChange);
		}

        public void ShowMessage(string message)
		{
			stateBarPanel1.Text = message;
		}

		public bool ShowTime
		{
			get{return timer1.Enabled;}
			set{timer1.Enabled=value;}
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			stateBarPanel2.Text = DateTime.Now.ToString("  H:mm:ss  ");
			stateBarPanel1.Text = "";
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A new delegate instance still removes the handler, because delegates compare
				// equal when their target and method match.
				WitSession.Instance.SessionStateChanged -= new SessionStateChangedHandle(OnSessionStateChange);
				timer1.Dispose();
			}
			base.Dispose(disposing);
		}

		private void OnSessionStateChange(string state)
		{
            // Nothing here resets the color, so the indicator stays blue after the first state
            // change.
            stateBarPanel3.BackColor = Color.Blue;
			ShowMessage(state);
		}

    }//end baseStateBar

}//end namespace
