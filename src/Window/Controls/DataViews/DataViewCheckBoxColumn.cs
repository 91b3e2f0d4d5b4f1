/*
 * Grid column that shows bool values as a check mark and edits them with a hosted CheckBox.
 * GetContentText turns "True" or "1" into the mark and anything else into an empty string. Edit
 * centers the CheckBox over the cell, checks it from that text and stores the starting state in
 * oldVal. Commit hides the box and writes a value only when the state changed and the grid is
 * editable. Commit relies on Edit having set oldVal and inEdit first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Wit.Window.Controls.DataViews
{
	/// <summary>
	/// 显示与编辑bool类型的列
	/// </summary>
	public class DataViewCheckBoxColumn : DataViewColumn
	{
		private bool oldVal ;
		string trueString = "√";

		public DataViewCheckBoxColumn(int column) : base(column)
		{
			Control = new CheckBox();
			Control.Text = "";
			Control.Size = new Size(12,12);
			ContentAlignment.Alignment = StringAlignment.Center;
		}
		//重载Control属性，只允许设置为CheckBox类型

		public CheckBox CheckBox
		{
			get{return this.Control   as CheckBox;}
		}
		/// <summary>
		/// Values that aren't a CheckBox are ignored, so the CheckBox property keeps returning the
		/// box set in the constructor.
		/// </summary>
		public override Control  Control 
		{
			set
			{
				if(value is CheckBox)
					base.Control = value;
			}
		}
		protected override string GetContentText(System.Windows.Forms.CurrencyManager source, int rowNum)
		{
			string ret = NullText;
			try
			{
				
				// A null cell value throws here, and the catch returns NullText. A DBNull becomes
				// an empty string and shows no mark.
				ret = GetColumnValueAtRow(source,rowNum).ToString();
				//两种情况都是返回值
				if(ret == bool.TrueString  || ret == "1")
					ret = trueString; 
				else
					ret = "";
			}
			catch{}
			return ret;
		}

		protected override bool   Commit (CurrencyManager DataSource, int RowNum)
		{
			HideControl ();
			if ( inEdit ) 
			{
				try 
				{
					// The value is written only when the checked state differs from the one Edit
					// stored, so simply opening and leaving a cell changes nothing.
					if(!DataGridTableStyle.DataGrid.ReadOnly  && oldVal != CheckBox.Checked)
					{
						SetColumnValueAtRow (DataSource, RowNum, CheckBox.Checked);
					}
				} 
				catch (Exception e) 
				{
					throw e;
				} 
				finally 
				{
					// EndEdit runs even when the write throws, so the column still leaves edit
					// mode.
					EndEdit () ;
				}
      		}
			
			return true;
		}


		protected override void Edit( CurrencyManager   Source, int Rownum, Rectangle Bounds, bool  ReadOnly, string  InstantText, bool CellIsVisible)
		{
			
			/////////////////////需要增加自己的特殊功能该域一定要在这里////////////////////////
			if (DataGridTableStyle.DataGrid.ReadOnly ||  this.ReadOnly)return;
			/////////////////////需要增加自己的特殊功能该域一定要在这里////////////////////////

			base.Edit (Source, Rownum, Bounds, ReadOnly, InstantText, CellIsVisible);
			CheckBox.Enabled = CellIsVisible ;
			CheckBox.Visible = true;
			// Centers the box in the cell. In a cell 20 high with the 12-high box, the top offset
			// is (20-12)/2 = 4.
			CheckBox.Top = Bounds.Top + (Bounds.Height  - CheckBox.Height)/2;
			CheckBox.Left = Bounds.Left + (Bounds.Width  -  CheckBox.Width)/2;
			try
			{
				// The check is taken from the shown text rather than the raw value, so both True
				// and 1 start checked.
				CheckBox.Checked = GetContentText(Source,Rownum) == trueString;
				
			}
			catch
			{
				CheckBox.Checked = false;
			}

			CheckBox.Focus();
			if (CheckBox.Visible )
			{
				DataGridTableStyle.DataGrid.Invalidate (Bounds);
			}
			//开始编辑之前记住原值
			oldVal = CheckBox.Checked;
			// inEdit tells Commit there is an edit to finish.
			inEdit = true;
		}

	}//end class
}
