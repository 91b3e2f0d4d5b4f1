/*
 * Menu strip whose items are read from a menu document by the tool service. Callers set the
 * document path, menu ID and module ID through write-only properties, then call Initialize.
 * Initialize points the tool service at the document and adds the items it returns for that menu
 * and module. The background is painted as a vertical gradient before the base painting runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Wit.Services;
using MenuItem = System.Windows.Forms.ToolStripMenuItem;
namespace Wit.Window.Controls
{
    public class BaseMainMenu : MenuStrip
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
        /// 菜单ID
        /// </summary>
        public virtual string MenuID
        {
            set
            {
                menuid = value;
            }
        }

        #region Datamember
        protected string xmldocument = string.Empty;
        protected string menuid = string.Empty;
        protected string moduleid = string.Empty;
        #endregion
        #region Construct
        public BaseMainMenu()
            : base()
        {
        }
        #endregion
        #region virtual
        public virtual void Initialize()
        {
            // Items are loaded only into an empty strip, so calling Initialize again adds no
            // duplicates.
            if (this.Items.Count < 1)
            {
                try
                {
                    // The path is set immediately before the read, because BaseToolBar.Initialize
                    // sets the same XMLPath property for its own document.
                    ServiceManager.ToolService.XMLPath = xmldocument;
                    this.Items.AddRange(ServiceManager.ToolService.GetMainMenuItems(menuid, moduleid));
                }
                catch (Exception ex)
                {
                    // Any load failure is rethrown with the original exception kept as the inner
                    // exception.
                    throw new Exception("Error Load BaseMenu", ex);

                }

            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            DrawingControl.DrawBackGround(e.Graphics, this.ClientRectangle);
            base.OnPaint(e);
        }
        #endregion

    }
}
