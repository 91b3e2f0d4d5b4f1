/*
 * Month-view date picker. Reused CalendarBlock labels for days 1–31 sit in a 7-column grid inside
 * datePanel, under a row of weekday titles, and a month combo and a year spinner choose the month.
 * Every change (a day click, a month or year choice, or the today link) goes through
 * SetSelectedDate, which moves the highlight, lays the grid out again with ReloadDatePanel and
 * raises DateChanged. ReloadDatePanel writes back into the combo and the spinner, and their change
 * handlers then find the value already equal to selectedDate and do nothing, which stops the
 * updates from looping.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Wit.Window.Controls
{
	/// <summary>
	/// One day cell. It keeps its day number and switches between selected and unselected colors.
	/// </summary>
	public class CalendarBlock : System.Windows.Forms.Label
	{
		private bool isSelected = false;
		private int dayValue;
		public CalendarBlock(int day)
		{
			dayValue = day;
			this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.Name = "";
			this.Text = day.ToString();
            this.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.UseMnemonic = false;
			SetFont();		
		
		}

		public int Day
		{
			get
			{
				return dayValue;
			}
		}

		public bool IsSelected
		{
			get
			{
				return isSelected;
			}
			set
			{
				// Colors are redrawn only on a real change of state.
				if (this.isSelected != value)
				{
					this.isSelected  = value;
					SetFont();
				}
			}
		}

		/// <summary>
		/// An unselected cell copies its parent's back color. In the constructor the cell has no
		/// parent yet, so that read throws and the empty catch leaves the default back color.
		/// </summary>
		private void SetFont()
		{
			try
			{
				if (isSelected)
				{
					this.ForeColor = System.Drawing.Color.White;
					this.BackColor = System.Drawing.Color.Blue;
				}
				else
				{
					this.ForeColor = System.Drawing.Color.Black;
					this.BackColor = this.Parent.BackColor;
				}
			}
			catch
			{
			}
		}
	}

	public class Calendar : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Backing delegate for DateChanged. The Synchronized add and remove accessors lock on the
		/// instance.
		/// </summary>
		private DateChangedHandle dateChanged = null;
		public event DateChangedHandle DateChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				dateChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				dateChanged -= value;
			}
		}
		
		private System.Windows.Forms.Panel datePanel;

		private System.DateTime selectedDate;
		private System.Windows.Forms.Label[] titleArray;
		private CalendarBlock[] blockArray;
		private int dayHeight;
		private int dayWidth;
		private System.Windows.Forms.NumericUpDown yeahUpdown;
		private System.Windows.Forms.ComboBox monthCmb;
		private System.Windows.Forms.LinkLabel todayLabel;
		private System.Windows.Forms.Label todaytitleLabel;

		private System.ComponentModel.Container components = null;

		public Calendar()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			selectedDate = System.DateTime.Today;

			// Index 0–11 stands for month 1–12. ReloadDatePanel sets SelectedIndex to month-1, and
			// the combo handler adds 1 back.
			monthCmb.Items.AddRange(new string[] { "一月","二月","三月","四月","五月","六月","七月","八月","九月","十月","十一月","十二月"});
			blockArray = new CalendarBlock[31];
			// With the designer size of 156x174, each cell is 22 wide (156/7) and 24 high (174/7).
			// Row 0 holds the titles and rows 1–6 hold the weeks.
			dayHeight = datePanel.Height/7;
			dayWidth = datePanel.Width/7;

			titleArray = new System.Windows.Forms.Label[7];
			for (int i = 0; i<7;i++)
			{
				titleArray[i] = new System.Windows.Forms.Label();
				titleArray[i].BackColor = System.Drawing.Color.Gray;
				titleArray[i].ForeColor = System.Drawing.Color.WhiteSmoke;
				// Column i holds title i, and Sunday is column 0, which matches (int)DayOfWeek,
				// where Sunday is 0.
				titleArray[i].Location = new Point(i*dayWidth,0);
				titleArray[i].Size = new Size(dayWidth,dayHeight);
				titleArray[i].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				datePanel.Controls.Add(titleArray[i]);
			}

			titleArray[0].Text = "日";
			titleArray[1].Text = "一";
			titleArray[2].Text = "二";
			titleArray[3].Text = "三";
			titleArray[4].Text = "四";
			titleArray[5].Text = "五";
			titleArray[6].Text = "六";


			// All 31 blocks are created once and serve every month. ReloadDatePanel moves them and
			// hides the ones past the month's end.
			for (int i = 0; i<31;i++)
			{
				blockArray[i] = new CalendarBlock(i+1);
				blockArray[i].Size = new Size(dayWidth,dayHeight);
				blockArray[i].MouseDown += new MouseEventHandler(Day_MouseDown);
				datePanel.Controls.Add(blockArray[i]);
			}

			todayLabel.Text = System.DateTime.Today.ToString("yyyy年M月d日");
			// The first highlight is set directly, because SetSelectedDate acts only when the date
			// differs from selectedDate.
			blockArray[selectedDate.Day-1].IsSelected  = true;

			ReloadDatePanel();
		}

		private void	ReloadDatePanel()
		{
			int yeah = selectedDate.Year;
			int month = selectedDate.Month;
			// The year must be within the spinner's 1980–2100 range, or setting Value throws.
			// Setting it raises ValueChanged, which returns at once because the year already
			// matches.
			yeahUpdown.Value = yeah;
			monthCmb.SelectedIndex = month-1;
			int daysCount = System.DateTime.DaysInMonth(yeah,month);
			// Rows start at 1 below the titles and advance after each Saturday. For a 31-day month
			// that starts on a Saturday, day 1 sits in column 6 of row 1, day 2 in column 0 of row
			// 2, and days 30–31 in row 6, the last row that fits.
			int weeks = 1;
			DateTime d;
			for (int i = 0; i<daysCount; i++)
			{
				d = new System.DateTime(yeah,month,i+1);
				int dayOfWeek = (int)d.DayOfWeek;
				blockArray[i].Location  = new Point(dayOfWeek*dayWidth, weeks*dayHeight);
				blockArray[i].Visible = true;
				if (d.DayOfWeek == System.DayOfWeek.Saturday)
					weeks++;
			}
			// Cells past the month's end are hidden. For a 28-day February, indices 28–30 (days
			// 29–31) are hidden.
			for (int i = daysCount; i<31; i++)
				blockArray[i].Visible = false;
		}

		public System.DateTime SelectedDate
		{
			get
			{
				return selectedDate;
			}
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.datePanel = new System.Windows.Forms.Panel();
			this.yeahUpdown = new System.Windows.Forms.NumericUpDown();
			this.monthCmb = new System.Windows.Forms.ComboBox();
			this.todayLabel = new System.Windows.Forms.LinkLabel();
			this.todaytitleLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.yeahUpdown)).BeginInit();
			this.SuspendLayout();
			// 
			// datePanel
			// 
			this.datePanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.datePanel.Location = new System.Drawing.Point(3, 25);
			this.datePanel.Name = "datePanel";
			this.datePanel.Size = new System.Drawing.Size(156, 174);
			this.datePanel.TabIndex = 3;
			// 
			// yeahUpdown
			// 
			this.yeahUpdown.Location = new System.Drawing.Point(90, 1);
			this.yeahUpdown.Maximum = new System.Decimal(new int[] {
																	   2100,
																	   0,
																	   0,
																	   0});
			this.yeahUpdown.Minimum = new System.Decimal(new int[] {
																	   1980,
																	   0,
																	   0,
																	   0});
			this.yeahUpdown.Name = "yeahUpdown";
			this.yeahUpdown.Size = new System.Drawing.Size(69, 21);
			this.yeahUpdown.TabIndex = 9;
			this.yeahUpdown.Value = new System.Decimal(new int[] {
																	 1980,
																	 0,
																	 0,
																	 0});
			this.yeahUpdown.ValueChanged += new System.EventHandler(this.yeahUpdown_ValueChanged);
			// 
			// monthCmb
			// 
			this.monthCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.monthCmb.Location = new System.Drawing.Point(3, 1);
			this.monthCmb.Name = "monthCmb";
			this.monthCmb.Size = new System.Drawing.Size(78, 20);
			this.monthCmb.TabIndex = 8;
			this.monthCmb.SelectedIndexChanged += new System.EventHandler(this.monthCmb_SelectedIndexChanged);
			// 
			// todayLabel
			// 
			this.todayLabel.AutoSize = true;
			this.todayLabel.Location = new System.Drawing.Point(42, 207);
			this.todayLabel.Name = "todayLabel";
			this.todayLabel.Size = new System.Drawing.Size(66, 14);
			this.todayLabel.TabIndex = 11;
			this.todayLabel.TabStop = true;
			this.todayLabel.Text = "linkLabel1";
			this.todayLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.todayLabel_LinkClicked);
			// 
			// todaytitleLabel
			// 
			this.todaytitleLabel.AutoSize = true;
			this.todaytitleLabel.Location = new System.Drawing.Point(6, 207);
			this.todaytitleLabel.Name = "todaytitleLabel";
			this.todaytitleLabel.Size = new System.Drawing.Size(42, 14);
			this.todaytitleLabel.TabIndex = 10;
			this.todaytitleLabel.Text = "今天: ";
			// 
			// Calendar
			// 
			this.Controls.Add(this.todayLabel);
			this.Controls.Add(this.todaytitleLabel);
			this.Controls.Add(this.yeahUpdown);
			this.Controls.Add(this.monthCmb);
			this.Controls.Add(this.datePanel);
			this.Name = "Calendar";
			this.Size = new System.Drawing.Size(162, 228);
			((System.ComponentModel.ISupportInitialize)(this.yeahUpdown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		private void Day_MouseDown(object sender, MouseEventArgs e)
		{
			CalendarBlock block = (CalendarBlock)sender;
			// A click can only choose a day in the month shown. Clicking the day already selected
			// does nothing.
			if (block.Day != this.selectedDate.Day)
				SetSelectedDate(selectedDate.Year,selectedDate.Month,block.Day);
		}

		private void monthCmb_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The day is kept when the month changes. If it doesn't exist in the new month, the
			// three-argument SetSelectedDate falls back to the 1st, so Jan 31 goes to Feb 1.
			if (monthCmb.SelectedIndex+1 != selectedDate.Month)
				SetSelectedDate(selectedDate.Year,monthCmb.SelectedIndex+1 ,selectedDate.Day);
		}

		private void yeahUpdown_ValueChanged(object sender, EventArgs e)
		{
			if (yeahUpdown.Value != selectedDate.Year)
				SetSelectedDate((int)yeahUpdown.Value,selectedDate.Month,selectedDate.Day);
		}

		private void SetSelectedDate(System.DateTime date)
		{
			if (this.selectedDate != date)
			{
				// Blocks are found by day number alone, since the same 31 blocks serve every
				// month. The old highlight is cleared before selectedDate is replaced.
				this.blockArray[selectedDate.Day-1].IsSelected = false;
				this.blockArray[date.Day-1].IsSelected = true;
				selectedDate = date;
				ReloadDatePanel();
				// The event is raised after the grid is laid out again, so handlers see the new
				// month shown.
				if (dateChanged != null)
					dateChanged(this,selectedDate);
			}
		}

		private void SetSelectedDate(int yeah, int month, int day)
		{
			System.DateTime d ;
			try
			{
				// A date that doesn't exist, such as Feb 30, makes the DateTime constructor throw,
				// and the catch uses the 1st of that month instead.
				d = new System.DateTime(yeah,month,day);
			}
			catch
			{
				d  = new System.DateTime(yeah,month,1);
			}
			SetSelectedDate(d);
		}

		private void todayLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Goes through the same path as a click, so the month shown and DateChanged follow as
			// well.
			SetSelectedDate(System.DateTime.Today);
		}
	}
}
