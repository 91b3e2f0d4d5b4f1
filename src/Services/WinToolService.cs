/*
 * Builds Windows Forms menu and toolbar items from an XML layout file in the application's
 * Document folder. The constructor points XMLPath at DefaultMenu.xml, and the setter loads the
 * document only when the file exists. Each lookup finds the child of MainMenus, ContextMenus or
 * ToolBars whose Id matches case-insensitively, then turns each of its child elements into an
 * item; menu items recurse into nested elements to fill their drop-downs. For any module other
 * than "default", an item's Enabled comes from the purview manager, using the current session's
 * group, role and user IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Wit.Window.Controls;
using System.Xml.Linq;
using System.Drawing;
using System.IO;

namespace Wit.Services
{
    /// <summary>
    /// 菜单服务类
    /// </summary>
    public class WinToolService : AbstractService
    {
        /// <summary>
        /// Stays null until XMLPath names an existing file, and every lookup reads its Root.
        /// </summary>
        XDocument xmlDocument = null;
        string _xmlPath = string.Empty;
        public WinToolService() {
            XMLPath = "DefaultMenu.xml";
        }

        public string XMLPath {
            get { return _xmlPath; }
            set {
                // The name is appended with no separator added: "DefaultMenu.xml" becomes the
                // assembly path followed by "Document\DefaultMenu.xml".
                _xmlPath = ShellHelper.GetAssemblyPath() + @"Document\" + value;
                // When the file is missing, the path changes but the previously loaded document
                // stays in use.
                if(File.Exists(_xmlPath))
                xmlDocument = XDocument.Load(_xmlPath);
            }
        }
        /// <summary>
        /// 读取系统内置菜单
        /// </summary>
        public  System.Windows.Forms.ToolStripItem[] GetMainMenuItems( string menuID, string moduleID) {
            XElement mainMenus = xmlDocument.Root.Element("MainMenus");
            foreach (XElement node in mainMenus.Elements())
            {
                // Ids are compared lower-cased, the first match is used, and the result is null
                // when no Id matches.
                if (node.Attribute("Id").Value.ToLower().Equals(menuID.ToLower()))
                {
                    return GetMenuItems(node, moduleID);                   
                }
            }
            return null;
        }
        /// <summary>
        /// 返回显示菜单
        /// </summary>
        public System.Windows.Forms.ToolStripItem[] GetMenuItems(XElement node, string moduleID) {
            
            // One item per direct child element, in document order.
            List<System.Windows.Forms.ToolStripItem> items = new List<System.Windows.Forms.ToolStripItem>();
            foreach (XElement xelement in node.Elements())
            {
                items.Add(CreateMenuItem(xelement, moduleID));
            }
            return items.ToArray();
        }
        /// <summary>
        /// 获取自定义菜单菜单
        /// </summary>
        public System.Windows.Forms.ToolStripItem[] GetContextMenuItem(string menuID, string moduleID)
        {
            XElement contextMenus = xmlDocument.Root.Element("ContextMenus");
            foreach (XElement node in contextMenus.Elements())
            {
                if (node.Attribute("Id").Value.ToLower().Equals(menuID.ToLower()))
                {
                    return GetMenuItems(node, moduleID);
                }
            }
            return null;
        }
         
        /// <summary>
        /// 返回菜单
        /// </summary>
        private System.Windows.Forms.ToolStripItem CreateMenuItem(XElement node, string moduleID)
        {
            System.Windows.Forms.ToolStripItem Item = null;
            System.Windows.Forms.Keys key = System.Windows.Forms.Keys.None;
            string buttonName = node.Attribute("Name").Value;            
            // A Name of "-" or an empty Name yields a separator and skips every other attribute.
            if (buttonName == "-" || buttonName=="")
                Item = BaseMenuItem.SeparatorMenuItem;
            else
            {
                // '@' becomes '&', the WinForms mnemonic marker, so "@File" shows File with F
                // underlined; the permission check also receives this converted text.
                buttonName = buttonName.Replace("@", "&");               
                string isDrop = node.Attribute("IsDrop").Value;
                // Only IsDrop "false" (any case) reads Image, Description, Shortcut, Assembly and
                // Class; any other value gives a caption-only item whose content comes from its
                // nested elements.
                if (isDrop.ToLower().Equals("false"))
                {
                    string image = node.Attribute("Image").Value;
                    Image img=null;
                    if(!string.IsNullOrEmpty(image))
                        img = ServiceManager.ResourceService.GetImage(image);
                    string tooltip = node.Attribute("Description").Value;
                    string shortKey = node.Attribute("Shortcut").Value;
                    // An empty Shortcut means no key; "Control|S" is parsed into Keys.Control |
                    // Keys.S, using only the first two parts; anything else is parsed as a single
                    // Keys name, and Enum.Parse throws on unknown names.
                    if (shortKey == "")
                        key = System.Windows.Forms.Keys.None;
                    else if (shortKey.IndexOf('|') > 0)
                    {
                        string[] keys = shortKey.Split('|');
                        key = ((System.Windows.Forms.Keys)System.Enum.Parse(typeof(System.Windows.Forms.Keys), keys[0]) | (System.Windows.Forms.Keys)System.Enum.Parse(typeof(System.Windows.Forms.Keys), keys[1]));
                    }
                    else
                        key = (System.Windows.Forms.Keys)System.Enum.Parse(typeof(System.Windows.Forms.Keys),shortKey);
                    string assembly = node.Attribute("Assembly").Value;
                    string classFullName = node.Attribute("Class").Value;
                    Item = new BaseMenuItem(buttonName, tooltip, img, key,assembly,classFullName);
                    // The module "default" (any case) skips the permission check and leaves the
                    // item enabled as created.
                    if (moduleID.ToLower() != "default")
                    {
                        string groupID = WitSession.Instance.CurrentGroup.ID;
                        string roleID = WitSession.Instance.CurrentRole.ID;
                        string userID = WitSession.Instance.CurrentUser.ID;
                        Item.Enabled = ServiceManager.PurviewManager.HavePriview(groupID, roleID, userID, moduleID, buttonName);
                    }                    
                }
                else
                    Item = new BaseMenuItem(buttonName);
            }
            // Each nested element becomes a drop-down entry through the same method, so menus nest
            // to any depth.
            foreach (XElement xelement in node.Elements())
            {
                (Item as BaseMenuItem).DropDownItems.Add(CreateMenuItem(xelement, moduleID));
            }
            return Item;
        }
        /// <summary>
        /// 返回系统内置的工具按钮
        /// </summary>
        public  System.Windows.Forms.ToolStripItem[] GetToolBarButton( string toolbarID,string moduleID)  {
            // Same Id lookup as the menu methods, over ToolBars, and null when none matches.
            XElement toolBars = xmlDocument.Root.Element("ToolBars");
            foreach (XElement node in toolBars.Elements())
            {
                if (node.Attribute("Id").Value.ToLower().Equals(toolbarID.ToLower()))
                {
                    return GetToolBarButton(node, moduleID);
                }
            }
            return null;
        }
        /// <summary>
        /// 获取ToolBarItem
        /// </summary>
        public System.Windows.Forms.ToolStripItem[] GetToolBarButton(XElement node, string moduleID)
        {
            
            List<System.Windows.Forms.ToolStripItem> items = new List<System.Windows.Forms.ToolStripItem>();
            foreach (XElement xelement in node.Elements()) {
                items.Add(CreateToolBarItem(xelement, moduleID));
            }
            return items.ToArray();
        }
        private System.Windows.Forms.ToolStripItem CreateToolBarItem(XElement node, string moduleID)
        {
            System.Windows.Forms.ToolStripItem Item = null;
            string buttonName = node.Attribute("Name").Value;
            // Same separator rule as for menu items.
            if (buttonName == "-" || buttonName == "")
            {
                 Item = BaseToolBarButton.SeparatorBarButton;
            }
            else
            {          
                var image = node.Attribute("Image").Value;
                  Image img = null;
                if (!string.IsNullOrEmpty(image))
                    img = ServiceManager.ResourceService.GetImage(image);
               
                string assembly = node.Attribute("Assembly").Value;
                string classFullName = node.Attribute("Class").Value;
                // Toolbar buttons keep the raw Name with its '@' characters.
                Item = new BaseToolBarButton(buttonName, img, assembly,classFullName);
                if (moduleID.ToLower() != "default") {
                    string groupID = WitSession.Instance.CurrentGroup.ID;
                    string roleID = WitSession.Instance.CurrentRole.ID;
                    string userID = WitSession.Instance.CurrentUser.ID;
                    // '@' is converted only for the permission check, so the check receives the
                    // same text as for a menu item with the same Name.
                    Item.Enabled = ServiceManager.PurviewManager.HavePriview(groupID, roleID, userID, moduleID,buttonName.Replace('@','&'));
                }
            }
            return Item;
        }
        
    }
}
