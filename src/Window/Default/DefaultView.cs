/*
 * Default view that paints a white background and, once Initialize has loaded default.jpg from the
 * resource service, stretches that image over the whole view. Each size change invalidates the
 * whole client area, so the stretched image is redrawn at the new size and not only in the newly
 * exposed strips.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Wit.Window.Controls;
using Wit.Services;
namespace Wit.Window.Default
{
    public class DefaultView : Wit.Window.Controls.BaseView
    {
        public DefaultView()
            : base()
        {
            this.SizeChanged += new EventHandler(SizeChangedEvent);
        }

        public override void Initialize()
        {
            this.Name = "DefaultView";

            this.BackColor = Color.White;
            image = ServiceManager.ResourceService.GetImage("default.jpg");
        }

        private Image image = null;

        protected override void OnPaint(PaintEventArgs e)
        {
            // The clip area is filled white first, so it is cleared even when no image has been
            // loaded.
            e.Graphics.FillRectangle(Brushes.White, e.ClipRectangle);
            if (image != null)
            {
                // The image is stretched to the view's full width and height without keeping its
                // aspect ratio.
                e.Graphics.DrawImage(image, 0, 0, this.Width, this.Height);
            }
        }

        protected void SizeChangedEvent(Object sender, EventArgs e)
        {
            this.Invalidate(this.ClientRectangle);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DefaultView
            // 
            this.ClientSize = new System.Drawing.Size(562, 422);
            this.Name = "DefaultView";
            this.ResumeLayout(false);

        }
    }
}
