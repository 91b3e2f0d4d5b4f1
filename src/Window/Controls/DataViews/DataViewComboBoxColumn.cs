namespace Wit.Window.Controls.DataViews
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Defines the appearance and text content for cells in a <see cref="DataViewColumn"/>.
	/// </summary>
	public class DataViewComboBoxColumn : DataViewColumn
	{
		/// <summary>
		/// Text shown when editing began; Commit writes only when the current text differs from it,
		/// and RollBack restores it.
		/// </summary>
		private String oldValue;

		/// <summary>
		/// Creates Custom Grid Column
		/// </summary>
		/// <param name="column">Column Number</param>
		public DataViewComboBoxColumn(int column) : base(column)
		{
			oldValue = "";
			// The Control setter accepts only a ComboBox, so the ComboBox property depends on this
			// assignment.
			this.Control = new ComboBox();
			// DropDownList is the default, so Commit stores the selected item rather than typed
			// text.
			this.ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		}
		public ComboBox ComboBox
		{
			get
			{
				return this.Control as ComboBox;
			}
		}

		/// <summary>
		/// Changes the internal control; only a ComboBox is accepted
		/// </summary>
		public override Control Control
		{
			set
			{
				// Any control that is not a ComboBox is silently ignored and the previous control
				// stays.
				if(value as ComboBox != null) 
					base.Control = value;
			}
		}

		/// <summary>
		/// Stores value to underline database
		/// </summary>
		protected override bool Commit(CurrencyManager DataSource, int RowNum)
		{
			// Hidden first so the cell is redrawn even when nothing is written or the write
			// throws.
			this.HideControl();
			//	进行数据更新。
			if(this.inEdit) 
			{
				try 
				{
					// A read-only grid or unchanged text skips the write, so the row is not marked
					// as changed.
					if(!DataGridTableStyle.DataGrid.ReadOnly && oldValue != this.ComboBox.Text)
					{
						object comboValue;
						if(this.ComboBox.DropDownStyle == ComboBoxStyle.DropDownList)
						{
							// With no item selected, a list-only box stores DBNull rather than an
							// empty string.
							if(this.ComboBox.SelectedIndex == - 1) 
							{
								comboValue = DBNull.Value;
							}
							else
							{
								comboValue = this.ComboBox.SelectedItem;
							}
						}
						else
						{
							comboValue = this.ComboBox.Text;
						}
						this.SetColumnValueAtRow(DataSource, RowNum, comboValue);
					}
				}
				catch(Exception exc) 
				{
					// Restores the pre-edit text before rethrowing so the box no longer shows the
					// rejected value.
					this.RollBack();
					throw exc;
				}
				finally
				{
					// Runs on success and failure, so inEdit is cleared either way.
					this.EndEdit();
				}
			}
			return true;

		}

		/// <summary>
		///Called when the cell is clicked to initiate editing
		/// </summary>
		protected override void Edit(
			CurrencyManager Source, int Rownum, Rectangle Bounds,
			bool ReadOnly, String InstantText, bool CellIsVisible)
		{
			// Read-only columns or grids never show the box, so Commit later sees inEdit false and
			// writes nothing.
			if(DataGridTableStyle.DataGrid.ReadOnly || this.ReadOnly) 
				return;

			base.Edit(Source, Rownum, Bounds, ReadOnly, InstantText, CellIsVisible);
			Rectangle stdBounds;
			stdBounds = Bounds;
			String comboText;
			if(CellIsVisible) 
			{
				// Centres the box vertically: a 30-pixel cell with a 21-pixel box moves down
				// (30-21)/2 = 4 pixels.
				Bounds.Offset(0, (Bounds.Height - this.ComboBox.Height)/2);
				this.ComboBox.Enabled = true;
			} 
			else 
			{
				// For a cell that is not visible the box is placed but cannot be used.
				this.ComboBox.Enabled = false;
			}

			this.ComboBox.Visible = true;
			this.ComboBox.Bounds = Bounds;
			if( this.ComboBox.DropDownStyle == ComboBoxStyle.DropDownList)
			{
				// Selects the item equal to the stored value; when no item matches, the selection
				// is cleared.
				ComboBox.SelectedItem = this.GetColumnValueAtRow(Source, Rownum);
			}
			else
			{
				if(InstantText != null)
					comboText = InstantText;	
				else
					//	get the column text
					comboText = this.GetContentText(Source, Rownum);
				ComboBox.Text = comboText;
			}
			ComboBox.RightToLeft = this.DataGridTableStyle.DataGrid.RightToLeft;
			ComboBox.Focus();
			if(InstantText != null)
				//set caret to the end of the text
				ComboBox.SelectAll();
			else
				ComboBox.Select(ComboBox.Text.Length, 0);
			// Repaints the original cell area so no text is left under or around the box.
			if(ComboBox.Visible)
				DataGridTableStyle.DataGrid.Invalidate(stdBounds);
			// Captured after the text is set, so this is the text the user saw when editing began.
			oldValue = ComboBox.Text;
			this.inEdit = true;
		}


		/// <summary>
		/// Calculates minimum height for the internal control element
		/// </summary>
		override protected int GetMinimumHeight()
		{
			// One pixel less than the box's preferred height.
			return this.ComboBox.PreferredHeight - 1;
		}

		/// <summary>
		/// Rescue old value from hiding ComboBox control
		/// </summary>
		protected override void RollBack()
		{
			if(this.ComboBox.DropDownStyle == ComboBoxStyle.DropDownList)
			{
				// Reselects the old text only when it is an item; otherwise the box is left with
				// no selection.
				if(this.ComboBox.Items.Contains(oldValue))
					this.ComboBox.SelectedIndex = ComboBox.Items.IndexOf(oldValue);
				else
					this.ComboBox.SelectedIndex = -1;
			}
			else
			{
				this.ComboBox.Text = oldValue;
			}
		}
	}
}
