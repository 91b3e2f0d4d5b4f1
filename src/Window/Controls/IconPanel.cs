/*
 * Builds a scrollable vertical list of clickable icon-and-caption pairs, centred horizontally.
 * Each AddButton call places an icon button and then a label below the previous pair, using a
 * running y position. Both parts of a pair are wired to the same click handler and tag. ReLayout
 * re-centres every child after the width changes.
 */
using System.Windows.Forms;
using System.Drawing;
using System;

namespace Wit.Window.Controls
{
    /// <summary>
    /// 图标区
    /// </summary>
    public class IconPanel : Panel
    {
        //图标按钮间距
        protected int iconSpacing;
        
        //距离左边及顶边的间距
        protected int margin;
        
        //当前位置
        private int curheight;
        
        //图标按钮引用
        private OutlookBar_IconButton iconButton;
        
        //标签相应
        private OutlookBar_LabelButton labelButton;

        /// <summary>
        /// 构造函数
        /// </summary>
        public IconPanel()
        {
            margin = 10;
            iconSpacing = 30;
            // The running y position starts at the top margin and only grows.
            curheight = 10;
            this.BackColor = Color.Transparent;
            AutoScroll = true;
        }

        /// <summary>
        /// 增加按钮
        /// </summary>
        /// <param name="caption">标题</param>
        /// <param name="image">图标</param>
        /// <param name="tag">标签</param>
        /// <param name="onClickEvent">回调函数</param>
        public void AddButton(string caption, Image image, object tag, EventHandler onClickEvent)
        {
            iconButton = new OutlookBar_IconButton(image, tag, onClickEvent);

            Controls.Add(iconButton);
            // Centring uses the width at the time the pair is added, so a later resize needs
            // ReLayout.
            iconButton.Location = new Point((ClientRectangle.Width - iconButton.Width) / 2, curheight);
            // Trace for a 32-pixel icon and a 15-pixel label starting at y 10: the icon sits at
            // 10, the label at 52, and the next pair starts at 97.
            curheight += iconButton.Height + margin;

            //指示文字
            labelButton = new OutlookBar_LabelButton(caption, tag, onClickEvent);
            Controls.Add(labelButton);
            labelButton.Location = new Point((ClientRectangle.Width - labelButton.Width) / 2, curheight);

            //下移一个按钮的距离
            curheight += labelButton.Height + iconSpacing;
        }

        /// <summary>
        /// 获取图片设置
        /// </summary>
        public OutlookBar_IconButton IconButton
        {
            // Returns the icon of the most recently added pair, or null before any AddButton call.
            get
            {
                return iconButton;
            }
        }

        /// <summary>
        /// 获取文字设置
        /// </summary>
        public OutlookBar_LabelButton LabelButton
        {
            get
            {
                return labelButton;
            }
        }

        /// <summary>
        /// 重排控件的位置，使控件都保持居中
        /// </summary>
        public void ReLayout()
        {
            foreach (Control c in Controls)
            {
                // Only horizontal positions change; the vertical spacing set by AddButton is kept.
                c.Left = (ClientRectangle.Width - c.Width) / 2;
            }
        }

        /// <summary>
        /// 重写Paint事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The custom background is drawn after the base painting, so it covers the panel's own
            // background.
            DrawingControl.DrawBackGround(e.Graphics, this.ClientRectangle);
        }
    }

    /// <summary>
    /// 标签按钮
    /// </summary>
    public class OutlookBar_LabelButton : Label
    {
        public OutlookBar_LabelButton(string text, object tag, EventHandler onClickEvent)
        {
            AutoSize = true;
            Text = text;
            Cursor = Cursors.Hand;
            Size = new Size(Size.Width, 15);
            TextAlign = ContentAlignment.TopCenter;
            ForeColor = Color.DarkBlue;
            // The label shares the icon's handler and tag, so a click on either one reaches the
            // same callback with the same Tag.
            Click += onClickEvent;
            Tag = tag;
        }
    }
}
