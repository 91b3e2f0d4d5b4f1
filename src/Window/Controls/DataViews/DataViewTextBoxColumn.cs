using System;
using System.Windows.Forms;
using System.Drawing;

namespace Wit.Window.Controls.DataViews
{
    /// <summary>
    /// TextBox列
    /// </summary>
    public class DataViewTextBoxColumn : DataViewColumn
    {
        /// <summary>
        /// Text as it was when editing began. Commit compares against it and RollBack restores it.
        /// </summary>
        private string oldValue;

        public DataViewTextBoxColumn( int column )
            :base( column )
        {
            oldValue = "";
            Control = new TextBox();
        }

        public TextBox TextBox 
        {
            get 
            {
                return Control as TextBox;
            }
        }

        /// <summary>
        /// Only a TextBox is accepted. Other controls are ignored.
        /// </summary>
        public override Control Control
        {
            set
            {
                if ( value is TextBox )
                    base.Control = value;
            }
        }
        /// <summary>
        /// 提交编辑内容
        /// </summary>
        /// <param name="DataSource">数据源</param>
        /// <param name="RowNum">编辑行</param>
        /// <returns></returns>
        protected override bool Commit( CurrencyManager DataSource, int RowNum )
        {
            //隐藏控件
            HideControl();
			
            if( inEdit )
            {
                try
                {
                    //更新数据
                    if( DataGridTableStyle.DataGrid.ReadOnly == false && TextBox.Text != oldValue )
                    {
                        SetColumnValueAtRow( DataSource, RowNum, TextBox.Text );
                    }
                }
                catch( Exception ex )
                {
                    //出现异常，撤消操作
                    RollBack();
                    // The exception still propagates after RollBack, and EndEdit runs in finally
                    // either way.
                    throw ex;
                }
                finally
                {
                    //完成更新
                    EndEdit();
                }
            }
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
            if (DataGridTableStyle.DataGrid.ReadOnly || this.ReadOnly) 
                return;
            
            base.Edit( Source, Rownum, Bounds, ReadOnly, InstantText, CellIsVisible );

            // Keeps the full cell rectangle for invalidation, because Bounds is shifted below for
            // centering.
            Rectangle myBounds = Bounds;
            if ( !CellIsVisible )
            {
                // The box is still shown for a hidden cell, but disabled.
                TextBox.Enabled = false;
            }
            else
            {
                if (!TextBox.Multiline)
                    Bounds.Offset(0,(Bounds.Height - TextBox.Height) / 2);
                TextBox.Enabled = true;
            }
			
            TextBox.Visible = true;
            TextBox.Bounds = Bounds;
            // Text is loaded from the source row, not from InstantText.
            TextBox.Text = GetContentText( Source, Rownum );
            TextBox.RightToLeft = DataGridTableStyle.DataGrid.RightToLeft;
            TextBox.Focus();
            // Selects all the text so typing replaces the value.
            TextBox.Select( 0, TextBox.Text.Length );
			
            // If this cell is visible, invalidate
            // the grid. This prevents ex-editing controls
            // from staying painted on the grid.
            if ( TextBox.Visible )
            {
                DataGridTableStyle.DataGrid.Invalidate( myBounds );
            }
		
            // Save this for later in case we need to restore
            // its text – the user might press Esc.
            oldValue = TextBox.Text;

            // Flag that we're activated.
            inEdit = true;
        }
        /// <summary>
        /// 控件最小高度
        /// </summary>
        /// <returns></returns>
        protected override int GetMinimumHeight()
        {
            // This extra adjustment is needed to make the column
            // look better when displayed in the grid.
            return TextBox.PreferredHeight - 1; 
        }
        /// <summary>
        /// 重置控件值
        /// </summary>
        protected override void RollBack()
        {
            // Restores the text from the start of the current edit.
            TextBox.Text = oldValue;
        }
    }
}
