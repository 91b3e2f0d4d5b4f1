/*
 * Tool strip counterpart of the main menu. Its buttons come from the tool service for a toolbar ID
 * and module ID read out of a menu document, and it shares the menu's gradient background. Callers
 * set the document path and IDs, then call Initialize, which attaches the resource service's image
 * list and then adds the items. The file also holds a drop-down button for status bars whose image
 * is given directly or looked up by path in the resource service.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Drawing;
using System.Drawing.Drawing2D;
using Wit.Services;
using ToolBarItem = System.Windows.Forms.ToolStripItem;
using ToolBarButton = System.Windows.Forms.ToolStripButton;
using ToolBarSeparator = System.Windows.Forms.ToolStripSeparator;
using ToolBarDropDownItem = System.Windows.Forms.ToolStripDropDownItem;
using ToolBarDropDownButton = System.Windows.Forms.ToolStripDropDownButton;
using MenuItem = System.Windows.Forms.ToolStripMenuItem;
namespace Wit.Window.Controls
{
    public class BaseToolBar : ToolStrip
    {
        /// <summary>
        /// 菜单文档目录
        /// </summary>
        public virtual string MemuFile
        {
            set
            {
                xmldocument = value;
            }
        }
        /// <summary>
        /// 所属模块ID
        /// </summary>
        public virtual string ModuleID
        {
            set
            {
                moduleid = value;
            }
        }
        /// <summary>
        /// ID
        /// </summary>
        public virtual string ToolBarID
        {
            set
            {
                toolbarid = value;
            }
        }

        #region Datamember
        protected string xmldocument = string.Empty;
        protected string toolbarid = string.Empty;
        protected string moduleid = string.Empty;
        #endregion
        #region Construct
        public BaseToolBar()
            : base()
        {
        }
        #endregion
        #region virtual
        public virtual void Initialize()
        {
            // Only an empty strip is filled, so repeated Initialize calls leave the existing
            // buttons alone.
            if (this.Items.Count < 1)
            {
                try
                {
                    // The image list is attached before any buttons are added.
                    this.ImageList = ServiceManager.ResourceService.ImageList;
                    // The path is set again just before the read, because the menu's Initialize
                    // sets the same XMLPath property.
                    ServiceManager.ToolService.XMLPath = xmldocument;
                    this.Items.AddRange(ServiceManager.ToolService.GetToolBarButton(toolbarid, moduleid));
                }
                catch (Exception ex)
                {
                    // Failures are wrapped, with the original error kept as the inner exception.
                    throw new Exception("Error Load ToolBar", ex);

                }
            }
        }
        #endregion
        #region Overrides
        protected override void OnPaint(PaintEventArgs e)
        {
            DrawingControl.DrawBackGround(e.Graphics, this.ClientRectangle);
            base.OnPaint(e);
        }
        #endregion
    }
    /// <summary>
    /// Drop-down button labelled with text and an image, taken either from the resource service by
    /// path or from the given Image.
    /// </summary>
    class BaseStatusBarButton : ToolStripDropDownButton
    {
        public BaseStatusBarButton(string text, string imagepath)
            : base()
        {
            this.Text = text;
            this.Image = ServiceManager.ResourceService.GetImage(imagepath);
        }
        public BaseStatusBarButton(string text, Image img)
            : base(text, img)
        {
            
        }
        protected override void OnClick(EventArgs e)
        {

            base.OnClick(e);
        }
    }
}
