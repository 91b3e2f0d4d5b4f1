/*
 * The default main menu bar. Initialize sets the module, menu and XML document names before the
 * base class initializes. CreateMenu builds a File menu holding an exit item and a Help menu
 * holding an about item. Item images are read by file name through the resource service held in
 * the resource field.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Wit.Window.Controls;
using Wit.Window.Commands;
using Wit.Services;

namespace Wit.Window.Default
{
    public class DefaultMenuBar : BaseMainMenu
    {
        /// <summary>
        /// Taken from ServiceManager when the menu bar is constructed.
        /// </summary>
        private ResourceService resource= ServiceManager.ResourceService;

        public DefaultMenuBar()
            : base()
        {

        }
        public override void Initialize()
        {
            this.moduleid = "Default";
            this.menuid = "Default";
            this.xmldocument = "DefaultMenu.xml";
            base.Initialize();

        }

        public Image GetImage(string img)
        {
            return resource.GetImage(img);
		}

        public ToolStripItem[] CreateMenu()
        {
            WitSession ws = WitSession.Instance;

            // The ampersand makes the next letter the access key, so Alt+F opens this menu.
            BaseMenuItem fileMenu = new BaseMenuItem("文件(&F)");
            fileMenu.DropDownItems.AddRange(CreateFileMenu());

            BaseMenuItem helpMenu = new BaseMenuItem("帮助(&H)");
            helpMenu.DropDownItems.AddRange(CreateHelpMenu());

            ToolStripItem[] menuitems = new ToolStripItem[] { 
                fileMenu,
                helpMenu
            };

            return menuitems;
        }

        private ToolStripItem[] CreateFileMenu()
        {
            WitSession ws = WitSession.Instance;

            // Each item gets a caption, a second text, an image, a shortcut, an assembly file name
            // and a qualified name.
            ToolStripItem[] menuitems = new ToolStripItem[] {
                new BaseMenuItem("退出(&E)",
                                "退出",
                                GetImage("close.gif"),
                                Keys.None,
                                "Module.dll",
                                "Wit.Window.Default.OnExit"
                                )
            };

            return menuitems;
        }

        private ToolStripItem[] CreateHelpMenu()
        {
            WitSession ws = WitSession.Instance;

            ToolStripItem[] menuitems = new ToolStripItem[] {
                new BaseMenuItem("关于(&A)...",
                                "关于",
                                GetImage("about.gif"),
                                Keys.A|Keys.Control,
                                "Module.dll",
                                "Wit.Window.Default.OnAbout"
                                )
            };

            return menuitems;
        }
    }
}
