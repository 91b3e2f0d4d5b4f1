/*
 * A grid column whose editor is a small "…" button shown at the right edge of the cell being
 * edited. Edit places the button and records the row, and a click raises DataViewButtonClick with
 * this column and that row. Commit hides the button and, while an edit is active, writes any held
 * value and ends the edit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Wit.Window.Controls.DataViews
{
    /// <summary>
    /// 按钮列
    /// </summary>
    public class DataViewButtonColumn : DataViewColumn
    {
        /// <summary>
        /// The backing event for DataViewButtonClick, whose add and remove accessors just forward
        /// here.
        /// </summary>
        private event DataViewButtonClickHandle buttonClick;

        /// <summary>
        /// Row passed to the most recent Edit call; click handlers receive this row.
        /// </summary>
        private int curRow;

		public event DataViewButtonClickHandle DataViewButtonClick
		{
			add 
			{
                buttonClick += value;
			}
			remove 
			{
                buttonClick -= value;
			}
		}

        private object component = null;

        public DataViewButtonColumn( int Column )
            :base(Column)
        {
            // The Control setter only keeps Button values, which is why the Button property can
            // rely on Control being a Button.
            Control = new Button();
            Button.Text = "…";
            Button.FlatStyle = FlatStyle.System;
            Button.Width = 20;
            Button.Click += new EventHandler(FireButtonClick);
        }

        public Button Button 
        {
            get 
            {
                return Control as Button;
            }
        }

        public override Control Control
        {
            set
            {
                // Any value that is not a Button is ignored without error, and the previous
                // control stays in place.
                if (value is Button)
                    base.Control = value;
            }
        }
        /// <summary>
        /// 确认编辑
        /// </summary>
        /// <param name="DataSource"></param>
        /// <param name="RowNum"></param>
        /// <returns></returns>
        protected override bool Commit( CurrencyManager DataSource, int RowNum )
        {
            //隐藏控件
            HideControl();
			
            // 如果处于编辑状态
            if( inEdit )
            {
                try
                {
                    //更改数据
                    if( DataGridTableStyle.DataGrid.ReadOnly == false && component != null )
                    {
                        // The cell value is written only when the grid accepts edits and component
                        // holds an object.
                        SetColumnValueAtRow( DataSource, RowNum, component );
                    }
                }
                catch( Exception ex )
                {
					throw ex;
                }
                finally
                {
                    //完成更新
                    EndEdit();
                }
            }
            // Reports success in every case, whether or not anything was written.
            return true;
        }
        /// <summary>
        /// 控件编辑
        /// </summary>
        /// <param name="Source">数据源</param>
        /// <param name="Rownum">当前行</param>
        /// <param name="Bounds">控件区域</param>
        /// <param name="ReadOnly">控件是否只读</param>
        /// <param name="InstantText">文本值</param>
        /// <param name="CellIsVisible">单元格是否可见</param>
        protected override void Edit(
            CurrencyManager Source,
            int Rownum,
            Rectangle Bounds,
            bool ReadOnly,
            string InstantText,
            bool CellIsVisible )
        {
            // On a read-only grid or column the base edit never starts and no button is shown.
            if (DataGridTableStyle.DataGrid.ReadOnly || this.ReadOnly) 
                return;
            
            base.Edit( Source, Rownum, Bounds, ReadOnly, InstantText, CellIsVisible );

            curRow = Rownum;
            Control.Enabled = CellIsVisible;
            Control.Visible = true;
            Control.Height = Bounds.Height;
            Control.Top = Bounds.Top;
            // Right-aligns the button in the cell: bounds with Left 100 and Width 80 and a
            // 20-pixel-wide button give Left 160.
            Control.Left = Bounds.Left + (Bounds.Width - Control.Width);

            if (Control.Visible)
                DataGridTableStyle.DataGrid.Invalidate( Bounds ); 
		
            // Flag that we're activated.
            inEdit = true;
        }
        /// <summary>
        /// 控件最小高度
        /// </summary>
        /// <returns>控件最小高度</returns>
        protected override int GetMinimumHeight()
        {
            // Keeps rows at least 20 pixels tall.
            return 20;
        }

        /// <summary>
        /// The sender passed on is the button, and the event arguments carry this column and
        /// curRow.
        /// </summary>
        private void FireButtonClick(object sender, EventArgs e)
        {
            if (buttonClick != null)
                buttonClick(sender, new DataViewEventArgs(this , curRow ));
        }
    }

}
