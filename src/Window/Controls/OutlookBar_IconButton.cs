/*
 * Clickable picture sized to its image that gives hover feedback. On the first mouse move inside,
 * it gains a border and shifts one pixel up and left; on leaving, it loses the border and moves
 * back. The mouseEnter flag pairs the two moves so the offset is applied once and undone once.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace Wit.Window.Controls
{
    public class OutlookBar_IconButton : PictureBox
    {
        public OutlookBar_IconButton(Image image, object tag, EventHandler onClickEvent)
        {
            this.Image = image;
            this.Cursor = Cursors.Hand;
            this.Size = image.Size;
            this.Click += onClickEvent;
            this.Tag = tag;

            this.MouseEnter += new EventHandler(OnMouseEnter);
            this.MouseLeave += new EventHandler(OnMouseLeave);
            this.MouseMove += new MouseEventHandler(OnMouseMove);
            mouseEnter = false;
        }

        private void OnMouseMove(object sender, MouseEventArgs args)
        {
            // Moves within 2 pixels of the right or bottom edge do not start the effect.
            if (args.X < this.Size.Width - 2 && args.Y < this.Size.Height - 2
                && mouseEnter == false)
            {
                this.BorderStyle = BorderStyle.FixedSingle;
                this.Location -= new Size(1, 1);
                mouseEnter = true;
            }
        }

        private void OnMouseEnter(object sender, EventArgs e)
        {
        }
        private void OnMouseLeave(object sender, EventArgs e)
        {
            // The effect is undone only when the cursor is really outside the control on screen; a
            // location that went from (10,10) to (9,9) on entry returns to (10,10) here.
            if (mouseEnter == true && !RectangleToScreen(ClientRectangle).Contains(MousePosition))
            {
                this.BorderStyle = BorderStyle.None;
                this.Location += new Size(1, 1);
                mouseEnter = false;
            }
        }
        private bool mouseEnter;
    }
}
