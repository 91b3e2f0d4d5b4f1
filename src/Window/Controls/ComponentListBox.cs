/*
 * List box that owner-draws each item as its component icon followed by its text, in fixed
 * 20-pixel rows. Icons come from the resource service's shared cache, so repainting does not
 * reload files.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Wit.Services;

namespace Wit.Window.Controls
{
    /// <summary>
    /// 列表框组件
    /// </summary>
    public class ComponentListBox : ListBox
    {
        /// <summary>
        /// 自定义列表
        /// </summary>
        public ComponentListBox()
            : base()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            //加载显示事件
            DrawItem += new DrawItemEventHandler(this.CustomDrawItem);
            ItemHeight = 20;
        }
        /// <summary>
        /// Created once on first use and reused; text is centered vertically within the item
        /// rectangle.
        /// </summary>
        public virtual StringFormat ContentAlignment
        {
            get
            {
                if (this.contentFormat == null)
                {
                    this.contentFormat = new StringFormat();
                    this.contentFormat.LineAlignment = StringAlignment.Center;
                }
                return contentFormat;
            }
        }
        /// <summary>
        /// 绘制列表项
        /// </summary>
        private void CustomDrawItem(object sender, DrawItemEventArgs e)
        {
            // Index -1 refers to no item, so there is nothing to paint.
            if (e.Index == -1)
                return;
            e.DrawBackground();
            Rectangle Bounds = e.Bounds;
            // An item that is not an IComponent gives null, which the resource service answers
            // with the default image.
            IComponent component = Items[e.Index] as IComponent;
            Image img = ServiceManager.ResourceService.GetComponentImage(component);
            if (img != null)
            {
                // The icon is centered vertically, so a 16-pixel image in a 20-pixel row starts 2
                // pixels down; the text rectangle then shifts right by the icon width.
                e.Graphics.DrawImage(img, Bounds.X, Bounds.Y + (Bounds.Height - img.Height) / 2, img.Width, img.Height);
                Bounds.Offset(img.Width, 0);
            }
            Brush brush = null;
            // Selected rows get white text; other rows use ForeColor.
            if ((e.State & DrawItemState.Selected) == 0)
                brush = new SolidBrush(this.ForeColor);
            else
                brush = new SolidBrush(Color.White);
            e.Graphics.DrawString(Items[e.Index].ToString(), Font, brush, Bounds, ContentAlignment);
            brush.Dispose();
            e.DrawFocusRectangle();
        }

        private StringFormat contentFormat;
    }
}
