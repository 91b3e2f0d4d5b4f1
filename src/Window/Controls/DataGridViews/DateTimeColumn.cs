/*
 * Grid column that edits dates with a DateTimePicker inside the cell. When editing starts, the
 * picker is loaded from the cell's value, or from the current time when the value is empty, and
 * then the picker's changed flag is cleared. Every later value change sets the flag and marks the
 * cell dirty. On commit the cell keeps its old value unless the flag is set, so an empty or
 * out-of-range value survives a visit without edits. Otherwise the picker returns its value in the
 * sortable "s" form for parsing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Wit.Window.Controls.DataGridViews
{
    /// <summary>
    /// 时间列：以日期控件编辑单元格
    /// </summary>
    public class DateTimeColumn : DataGridViewColumn
    {
        public DateTimeColumn()
            : base(new DateTimeCell())
        {
            // The display format shows year, month and day without zero padding; the time of day
            // is not shown.
            DefaultCellStyle.Format = "yyyy年M月d日";
        }
    }

    /// <summary>
    /// 时间单元格，空值时从当前时间开始编辑；日期控件没改动时保留原值（空值、控件放不下的日期）
    /// </summary>
    public class DateTimeCell : TextCell
    {
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            DateTimeEditingControl picker = DataGridView.EditingControl as DateTimeEditingControl;
            // Reads the stored value rather than initialFormattedValue, so the picker gets the
            // full DateTime and not the display text.
            object value = GetValue(rowIndex);
            if (value == null || value == DBNull.Value)
                picker.Value = DateTime.Now;
            else
                try
                {
                    // A date outside the picker's MinDate to MaxDate range throws
                    // ArgumentOutOfRangeException. The picker then keeps its previous value, and
                    // the flag cleared below keeps the cell's value.
                    picker.Value = Convert.ToDateTime(value);
                }
                catch (ArgumentOutOfRangeException)
                {
                }
            // Setting Value above raised OnValueChanged and set the flag; clearing it stops the
            // load from counting as a user edit.
            picker.EditingControlValueChanged = false;
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            DateTimeEditingControl picker = DataGridView.EditingControl as DateTimeEditingControl;
            // For example, an empty cell that is tabbed through stays empty instead of taking the
            // current time.
            if (picker != null && !picker.EditingControlValueChanged)
                return Value;
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        public override Type EditType
        {
            get { return typeof(DateTimeEditingControl); }
        }

        public override Type ValueType
        {
            get { return typeof(DateTime); }
        }
    }

    /// <summary>
    /// 单元格中的日期编辑控件
    /// </summary>
    public class DateTimeEditingControl : DateTimePicker, IDataGridViewEditingControl
    {
        private DataGridView dataGridView;
        private int rowIndex;
        private bool valueChanged = false;

        public DataGridView EditingControlDataGridView
        {
            get { return dataGridView; }
            set { dataGridView = value; }
        }

        /// <summary>
        /// 以可排序格式交给单元格解析，不受显示格式和区域影响
        /// </summary>
        public object EditingControlFormattedValue
        {
            // The "s" pattern gives year-month-day, T, then hours:minutes:seconds. DateTime
            // parsing reads it back regardless of culture, and milliseconds are dropped.
            get { return Value.ToString("s"); }
            set
            {
                DateTime date;
                if (DateTime.TryParse(value as string, out date))
                    Value = date;
                // Mono开始编辑时把控件自己的文本交回来（去掉了毫秒），这不算用户改动
                valueChanged = false;
            }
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
            CalendarForeColor = dataGridViewCellStyle.ForeColor;
            CalendarMonthBackground = dataGridViewCellStyle.BackColor;
        }

        /// <summary>
        /// 方向键和翻页键留给日期控件
        /// </summary>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Masking with KeyCode strips Shift, Ctrl and Alt, so Shift+Up also stays with the
            // picker. Any other key goes to the picker only when the grid does not want it.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Down:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.PageDown:
                case Keys.PageUp:
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            valueChanged = true;
            if (dataGridView != null)
                dataGridView.NotifyCurrentCellDirty(true);
            base.OnValueChanged(eventargs);
        }
    }
}
