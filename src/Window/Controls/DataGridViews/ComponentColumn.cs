/*
 * Read-only grid column whose cells show a component as its icon plus its ToString text. Values
 * that are not components fall back to TextCell formatting and get no icon.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Wit.Services;

namespace Wit.Window.Controls.DataGridViews
{
    /// <summary>
    /// 组件列：显示组件的图标和文本，不可编辑
    /// </summary>
    public class ComponentColumn : DataGridViewColumn
    {
        public ComponentColumn()
            : base(new ComponentCell())
        {
        }
    }

    /// <summary>
    /// 组件单元格：图标取自ResourceService，文本为组件的ToString()
    /// </summary>
    public class ComponentCell : TextCell
    {
        public override System.Type EditType
        {
            // A null edit type means the cell creates no editing control, so it cannot be edited.
            get { return null; }
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            IComponent component = value as IComponent;
            if (component == null)
                return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
            return component.ToString();
        }

        protected override Image GetImage(object value)
        {
            IComponent component = value as IComponent;
            if (component == null)
                return null;
            // The icon is requested from the resource service on every call; nothing is cached
            // here.
            return ServiceManager.ResourceService.GetComponentImage(component);
        }
    }
}
