/*
 * A module component whose settings all live in a string dictionary. ID, Name and the other text
 * properties read and write entries in it, and the Assembly, ViewClass, MenuClass, ToolBarClass,
 * MenuFile, MenuID and ToolBarID entries tell it how to build its view, menu and toolbar. Each of
 * those three parts is created on first read and cached, and Close disposes them so that later
 * reads build them again. Grants come from the purview manager for the session's current group,
 * role and user.
 */
using System.Collections.Generic;
using Wit.Window.Controls;
using Wit.Services;
namespace Wit.Modules
{
    public class Module : AbstractComponent
    {
        /// <summary>
        /// Reading a key that was never set throws KeyNotFoundException from the dictionary
        /// indexer, so the entries a getter or lazy builder reads must be filled in first. Writing
        /// a key adds it or replaces it.
        /// </summary>
        private Dictionary<string, string> properties = new Dictionary<string, string>();
        private BaseView view;
        private BaseMainMenu mainMenu;
        private BaseToolBar viewToolbar;
        private ModuleGroup moduleGroup = null;

        public Dictionary<string, string> Properties
        {
            get { return properties; }
        }

        public virtual ModuleGroup ModuleGroup
        {
            get
            {
                return moduleGroup;
            }
            set
            {
                // Assigning a group also appends this module to that group's Modules list. Nothing
                // removes it from a group assigned earlier, and assigning the same group twice
                // appends it twice.
                moduleGroup = value;
                moduleGroup.Modules.Add(this);
            }
        }

        public override string ID
        {
            get
            {
                return properties["ID"];
            }
            set
            {
                properties["ID"] = value;
            }
        }
        public virtual string Name
        {
            get
            {
                return properties["Name"];
            }
            set
            {
                properties["Name"] = value;
            }
        }
        public virtual string Description
        {
            get
            {
                return properties["Description"];
            }
            set
            {
                properties["Description"] = value;
            }
        }
        public virtual string Image
        {
            get
            {
                return properties["Image"];
            }
            set
            {
                properties["Image"] = value;
            }
        }
        public virtual string Url
        {
            get
            {
                return properties["Url"];
            }
            set
            {
                properties["Url"] = value;
            }
        }
        public virtual string Target
        {
            get
            {
                return properties["Target"];
            }
            set
            {
                properties["Target"] = value;
            }
        }
        public virtual BaseView View
        {
            get
            {
                // The view is built from the Assembly and ViewClass entries. If the created object
                // is not a BaseView, the field stays null and the next read tries again.
                if (view == null)
                    view = ShellHelper.CreateInstance(this.Properties["Assembly"], this.Properties["ViewClass"]) as BaseView;
                return view;
            }
            set
            {
                view = value;
            }
        }
        public virtual BaseMainMenu ViewMenu
        {
            get
            {
                if (mainMenu == null)
                {
                    // The menu is configured right after creation with the menu document, menu ID
                    // and module ID, so all of those entries must exist. Its items are loaded
                    // later, when BaseMainMenu.Initialize is called.
                    mainMenu = ShellHelper.CreateInstance(properties["Assembly"], this.Properties["MenuClass"]) as BaseMainMenu;
                    mainMenu.MemuFile = properties["MenuFile"];
                    mainMenu.MenuID = properties["MenuID"];
                    mainMenu.ModuleID = properties["ID"];
                }
                return mainMenu;
            }
            set
            {
                mainMenu = value;
            }
        }
        public virtual BaseToolBar ViewToolBar
        {
            get
            {
                if (viewToolbar == null)
                {
                    // The toolbar reads the same MenuFile entry as the menu, with its own
                    // ToolBarClass and ToolBarID entries.
                    viewToolbar = ShellHelper.CreateInstance(properties["Assembly"], this.Properties["ToolBarClass"]) as BaseToolBar;
                    viewToolbar.MemuFile = properties["MenuFile"];
                    viewToolbar.ToolBarID = properties["ToolBarID"];
                    viewToolbar.ModuleID = properties["ID"];
                }
                return viewToolbar;
            }
            set
            {
                viewToolbar = value;
            }
        }


        #region Construct
        public Module()
            : base()
        {

        }
        #endregion
        #region Overrides
        public virtual bool Close()
        {

            // A view that refuses CloseView stops the close before anything is disposed, and Close
            // returns false.
            if (view != null && !view.CloseView()) return false;
            // Only the parts that were actually created are disposed; the next read creates them anew.
            if (view != null) view.Dispose();
            if (mainMenu != null) mainMenu.Dispose();
            if (viewToolbar != null) viewToolbar.Dispose();
            view = null; mainMenu = null; viewToolbar = null;

            return true;
        }
        
        /// <summary>
        /// The operation type is not consulted. The grant depends only on this module's ID and the
        /// session's current group, role and user.
        /// </summary>
        public override bool HasOperationGrant(OperationType operationType)
        {
            string GroupID = WitSession.Instance.CurrentGroup.ID;
            string RoleID = WitSession.Instance.CurrentRole.ID;
            string UserID = WitSession.Instance.CurrentUser.ID;
            return ServiceManager.PurviewManager.ModulePriview(GroupID, RoleID, UserID, this.ID);
        }

        public override string ToString()
        {
            // A module in group "Sales" named "Orders" gives "Sales - Orders". Without a group,
            // only the name is returned.
            if (this.ModuleGroup == null)
                return Name;
            else
                return this.ModuleGroup.Name + " - " + Name;
        }
        #endregion
    }
}
