/*
 * Grid column that edits text through a MaskedTextBox inside the cell, using the mask set on the
 * column. When editing starts, the cell copies the column's Mask and the initial display text into
 * the control. Each text change flags the control as changed and marks the cell dirty. The
 * control's Text is the formatted value that the grid parses back as a string.
 */
using System;
using System.Windows.Forms;

namespace Wit.Window.Controls.DataGridViews
{
    /// <summary>
    /// 掩码文本列：以Mask指定的掩码编辑单元格文本
    /// </summary>
    public class MaskedTextBoxColumn : DataGridViewColumn
    {
        /// <summary>
        /// An empty mask makes MaskedTextBox behave like a plain text box, so any text is accepted.
        /// </summary>
        private string mask = "";

        public MaskedTextBoxColumn()
            : base(new MaskedTextBoxCell())
        {
        }

        /// <summary>
        /// 编辑时使用的掩码（MaskedTextBox.Mask）
        /// </summary>
        public string Mask
        {
            get { return mask; }
            set { mask = value; }
        }
    }

    /// <summary>
    /// 掩码文本单元格
    /// </summary>
    public class MaskedTextBoxCell : TextCell
    {
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            MaskedTextBoxEditingControl textBox = DataGridView.EditingControl as MaskedTextBoxEditingControl;
            // The mask is read from the owning column at every edit start, so a change to Mask
            // applies from the next edit.
            textBox.Mask = (OwningColumn as MaskedTextBoxColumn).Mask;
            // A non-string initial value becomes null text, which leaves the box empty.
            textBox.Text = initialFormattedValue as string;
        }

        public override Type EditType
        {
            get { return typeof(MaskedTextBoxEditingControl); }
        }

        public override Type ValueType
        {
            get { return typeof(string); }
        }
    }

    /// <summary>
    /// 单元格中的掩码文本编辑控件
    /// </summary>
    public class MaskedTextBoxEditingControl : MaskedTextBox, IDataGridViewEditingControl
    {
        private DataGridView dataGridView;
        private int rowIndex;
        private bool valueChanged = false;

        public MaskedTextBoxEditingControl()
        {
            // With no border, the control blends into the cell rectangle.
            BorderStyle = BorderStyle.None;
        }

        public DataGridView EditingControlDataGridView
        {
            get { return dataGridView; }
            set { dataGridView = value; }
        }

        public object EditingControlFormattedValue
        {
            get { return Text; }
            set { Text = value as string; }
        }

        public int EditingControlRowIndex
        {
            get { return rowIndex; }
            set { rowIndex = value; }
        }

        public bool EditingControlValueChanged
        {
            get { return valueChanged; }
            set { valueChanged = value; }
        }

        public Cursor EditingPanelCursor
        {
            get { return base.Cursor; }
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
            ForeColor = dataGridViewCellStyle.ForeColor;
            BackColor = dataGridViewCellStyle.BackColor;
        }

        /// <summary>
        /// 左右移动和首尾键留给文本框
        /// </summary>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Modifier bits are masked off, so Shift+Left and Shift+End stay with the text box for
            // selecting. Up and Down, unlike in the date editor, go to the grid whenever it wants
            // them.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return Text;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // With selectAll set, the whole text is selected so that typing replaces it; otherwise
            // the selection is left as it is.
            if (selectAll)
                SelectAll();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Marking the cell dirty tells the grid the cell holds an uncommitted edit.
            valueChanged = true;
            if (dataGridView != null)
                dataGridView.NotifyCurrentCellDirty(true);
            base.OnTextChanged(e);
        }
    }
}
