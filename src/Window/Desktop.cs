/*
 * Runs the main window's module workspace as a single shared instance. Initialize builds the
 * window, the info panel and the default module, and must be called before anything else.
 * OpenModule requires a login and checks the view grant, AddModule attaches and initialises a
 * module, and ActivityModule swaps the window title, menu, toolbar and view. CloseModule and Exit
 * undo this work. Opened modules are kept newest first, with the default module at the end, and
 * the default module is never closed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Wit.Modules;
using Wit.Window.Dialog;
using Wit.Window.Default;
using Wit.Window.Controls;
using Wit.Services;
using Wit.Window.Authorize;

namespace Wit.Window
{
    /// <summary>
    /// 工作空间
    /// </summary>
    public class Desktop
    {
        #region "Event"

        /// <summary>
        /// 增加新模块触发事件
        /// </summary>
        public event AddModuleHandle AddModuleEvent;
        /// <summary>
        /// 激活模块触发事件
        /// </summary>
        public event ActiveModuleHandle ActiveModuleEvent;
        /// <summary>
        /// 关闭模块触发事件
        /// </summary>
        public event CloseModuleHandle CloseModuleEvent;

        #endregion
        #region "Field"

        //系统标题
        string MainTitle = ServiceManager.SystemService.SystemProperties["SystemTitle"];

        //主窗口
        Wit.Window.Controls.MainWindow mainWindow = null;

        //当前显示的模块
        Wit.Modules.Module activeModule = null;

        //默认模块
        Wit.Modules.Module defaultModule = null;

        //当前模块列表
        List<Wit.Modules.Module> moduleList = null;

        //模块服务
        ModuleService moduleService = ServiceManager.ModuleService;

        //当前模块的编号
        int _currentIndex = 0;

        //信息版
        InfoPanel infoPanel;

        //系统维护对象
        WitSession session;

        /// <summary>
        /// 构造函数
        /// </summary>
        private Desktop() { }

        /// <summary>
        /// Created when the class is first touched; at that moment the field initialisers also read
        /// the system title and the module service from ServiceManager.
        /// </summary>
        private static Desktop manager = new Desktop();
        
        #endregion
        #region "System"
        /// <summary>
        /// 访问工作空间对象
        /// </summary>
        public static Desktop Instance
        {
            get
            {
                return manager;
            }
        }

        /// <summary>
        /// 初始化工具空间
        /// </summary>
        public void Initialize()
        {
            // 初始化默认模块
            activeModule = null;
            mainWindow = new MainWindow();
            defaultModule = new DefaultModule();
            // Until this runs, moduleList is null, so the navigation properties and OpenModule
            // would throw.
            moduleList = new List<Wit.Modules.Module>();
            session = WitSession.Instance;
            
            //初始化信息面板
            infoPanel = new InfoPanel();
            infoPanel.Dock = DockStyle.Top;
            infoPanel.TabIndex = 0;
            mainWindow.MainPanel.Controls.Add(infoPanel);
            
            //打开默认模块
            OpenModule(defaultModule);
        }

        #endregion 

        #region "Property"

        /// <summary>
        /// 返回主窗口对象
        /// </summary>
        public MainWindow MainWindow
        {
            get
            {
                return mainWindow;
            }
        }

        /// <summary>
        /// 返回默认的缺省模块
        /// </summary>
        public Wit.Modules.Module DefaultModule
        {
            get
            {
                return defaultModule;
            }
        }

        /// <summary>
        /// 返回当前的活动模块
        /// </summary>
        public Wit.Modules.Module ActiveModule
        {
            get
            {
                return activeModule;
            }
        }

        /// <summary>
        /// 返回当前模块的前一个模块
        /// </summary>
        public Wit.Modules.Module PreviewModule
        {
            get
            {
                // Because new modules go to the front, the previous entry is the one opened later:
                // with the list [B, A, Default] and A active, this returns B and NextModule
                // returns Default.
                if (moduleList.Count > 1 && _currentIndex != 0)
                {
                    return moduleList[_currentIndex - 1];
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// 返回当前模块的后一个模块
        /// </summary>
        public Wit.Modules.Module NextModule
        {
            get
            {
                if (moduleList.Count > 1 && _currentIndex != moduleList.Count - 1)
                {
                    return moduleList[_currentIndex + 1];
                }
                else
                    return null;
            }
        }

        #endregion

        #region "Module"

        /// <summary>
        ///打开指定编号的模块
        /// </summary>
        /// <param name="moduleID"></param>
        public void OpenModule(string moduleID)
        {
            // Modules that are already open are searched first, so an open instance wins over the
            // one in ModuleService.
            foreach (Wit.Modules.Module module in moduleList)
            {
                if (module.ID == moduleID)
                {
                    OpenModule(module);
                    return;
                }
            }
            // An ID found in neither list is ignored without notice.
            foreach (Wit.Modules.Module module in moduleService.Modules)
            {
                if (module.ID == moduleID)
                {
                    OpenModule(module);
                    return;
                }
            }
        }

        public void OpenModule(Modules.Module module)
        {
            if (module == null)
                return;
            // Only the default module opens without a login; for any other module the login dialog
            // is shown, and if it closes without a login, nothing opens.
            if (defaultModule != module)
            {
                if (!session.IsLogined)
                {
                    LoginWnd loginWnd = new LoginWnd();
                    loginWnd.ShowDialog(Window.Desktop.Instance.MainWindow);
                }
                if (!session.IsLogined)
                    return;
            }
              
            try
            {
                // 检测所选择的模块是否已打开，如果存在则执行该模块，否则打开该模块
                if (!moduleList.Contains(module))
                {
                    // The view grant is checked only the first time a module is added; a module
                    // already in the list is simply reactivated.
                    if (defaultModule != module && !module.HasOperationGrant(OperationType.View))
                    {
                        MsgBox.ShowInfoDialog("您没有使用该模块的权限，请联系系统管理员！");
                        return;
                    }
                    module = AddModule(module);
                }
                // 激活该组件
                ActivityModule(module);
            }
            catch (Exception ex)
            {
                // Errors from adding or activating are shown in the exception window and are not
                // passed to the caller.
                ExceptionWnd.ShowException(ex);
            }
        }

        private void ActivityModule(Wit.Modules.Module module)
        {
            // Reactivating the active module does nothing, so the title, the menus and the event
            // stay as they are.
            if (module == null || activeModule == module)
                return;
            activeModule = module;
            mainWindow.Text = MainTitle + activeModule.Name;
            mainWindow.MainMenu = module.ViewMenu;
            mainWindow.MainToolBar = module.ViewToolBar;
            // 激活该窗口
            Application.DoEvents();
            activeModule.View.BringToFront();
            // Locates the module in the newest-first list for PreviewModule and NextModule.
            _currentIndex = moduleList.IndexOf(module);
            FireModuleChanged();
        }

        private Modules.Module AddModule(Modules.Module module)
        {
            //打开模块，并增加到列表中
            if (AddModuleEvent != null)
                AddModuleEvent(module);
            
            // AddModuleEvent handlers run before the module is listed or initialised; inserting at
            // index 0 is what keeps the default module last.
            moduleList.Insert(0, module);

            module.View.SetParent(mainWindow.MainPanel);
            // Missing menus and toolbars get defaults before ActivityModule assigns them, and then
            // the menu, the toolbar and the view are initialised in that order.
            if (module.ViewMenu == null)
                module.ViewMenu = new DefaultMenuBar();
            if (module.ViewToolBar == null)
                module.ViewToolBar = new DefaultToolBar();
            module.ViewMenu.Initialize();
            module.ViewToolBar.Initialize();
            module.View.Initialize();
            return module;
        }

        /// <summary>
        /// 关闭指定的模块
        /// </summary>
        /// <param name="module"></param>
        public void CloseModule(Modules.Module module)
        {
            // The default module cannot be closed, and a module whose CloseView returns false
            // stays open.
            if (defaultModule == module || !module.View.CloseView())
                return;
            moduleList.Remove(module);
            // The front entry, which is the newest remaining module, becomes active; the default
            // module keeps the list from emptying.
            ActivityModule(moduleList[0]);
            if (CloseModuleEvent != null)
                CloseModuleEvent(module);
        }

        /// <summary>
        /// 关闭所有模块
        /// </summary>
        public void CloseAllModule()
        {
            // A copy is iterated because CloseModule removes entries from moduleList, which would
            // break a foreach over the list itself.
            Wit.Modules.Module[] allModule=moduleList.ToArray();
            foreach(Wit.Modules.Module module in allModule)
            {
                CloseModule(module);
            }
        }

        #endregion

        #region "Exit"

        /// <summary>
        /// 退出系统
        /// </summary>
        /// <returns></returns>
        public bool Exit()
        {
            try
            {
                CloseAllModule();
                // 视图拒绝关闭的模块留在列表中，这时不能退出
                return moduleList.TrueForAll(m => m == defaultModule);
            }
            catch
            {
                // Any exception during closing counts as a refusal to exit.
                return false;
            }
        }
        #endregion

        #region "FireModuleChange"
        /// <summary>
        /// Called on each real change of the active module, and passes the new active module to
        /// handlers.
        /// </summary>
        private void FireModuleChanged()
        {
            if (ActiveModuleEvent!=null)
                ActiveModuleEvent(ActiveModule);
        }
        #endregion

    }
}
