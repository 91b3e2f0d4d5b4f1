/*
 * Runs the desktop shell end to end: login through LoginWnd and WitSession, opening, switching and
 * closing modules, and menus and tool bars built from the menu file. It also covers purview checks
 * and components dropped on module buttons. Each test uses the shared Desktop instance and
 * session, rereads the component settings and clears the session's cached checker. Dispose closes
 * modules, logs out, clears private session and purview fields by reflection, and restores the
 * "Wit" connection string and safety settings. UseTestChecker installs LoginChecker and a temp XML
 * store with three users. Drive answers modal windows from a timer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Wit.Organizations;
using Wit.Purview;
using Wit.Services;
using Wit.SessionCheck;
using Wit.Window;
using Wit.Window.Controls;
using Xunit;

namespace Wit.Tests
{
    // 测试自己的授权检测、权限和视图
    public class LoginChecker : ISafeCheck
    {
        /// <summary>
        /// Static counters shared by all tests, so each test compares against the value it read
        /// before acting.
        /// </summary>
        public static int Logins, Logouts;
        public void LoginSafeCheck() { Logins++; }
        public void LogoutSafeCheck() { Logouts++; }
    }

    public class DenyPurview : IPurviewValidate
    {
        /// <summary>
        /// Every menu item is refused while every module is allowed, so a module opens but its
        /// items come out disabled.
        /// </summary>
        public bool HavePriview(string groupid, string roleid, string userid, string modulid, string menuname) { return false; }
        public bool ModulePriview(string groupid, string roleid, string userid, string modulid) { return true; }
    }

    public class ShowView : BaseView
    {
        public IComponent Shown;
        public bool Refuse;
        /// <summary>
        /// Records the last component shown. Refuse makes CloseView return false, which blocks
        /// Exit.
        /// </summary>
        public override void ShowComponent(IComponent component) { Shown = component; }
        public override bool CloseView() { return !Refuse; }
    }

    public class DesktopTests : IDisposable
    {
        readonly Desktop desktop;
        readonly WitSession session = WitSession.Instance;
        readonly Dictionary<string, string> props = ServiceManager.SystemService.SystemProperties;
        readonly Dictionary<string, string> connects = ServiceManager.DataConnects.ConnectString;
        /// <summary>
        /// Captured at construction, so Dispose can put the connection back.
        /// </summary>
        readonly string oldConnect = ServiceManager.DataConnects.ConnectString["Wit"];
        readonly string database = Path.GetTempFileName();

        public DesktopTests()
        {
            // Services and the main window are created once per process; later tests find
            // MainWindow set and skip this.
            ServiceManager.InitializeServices();
            if (Desktop.Instance.MainWindow == null)
                Desktop.Instance.Initialize();
            desktop = Desktop.Instance;
            // 重新装载组件设置，得到空的用户库
            ServiceManager.ComponentService.DocumentPath = ServiceManager.ComponentService.DocumentPath;
            // Without this, a checker created under an earlier test's settings would be reused.
            ResetChecker();
        }

        public void Dispose()
        {
            desktop.CloseAllModule();
            if (session.IsLogined)
                session.Logout();
            // Clearing these private fields keeps the next test from inheriting the group and role
            // of this one.
            foreach (string field in new[] { "curGroup", "curRole" })
                typeof(WitSession).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(session, null);
            props.Remove("SafeAssembly");
            props.Remove("SafeClass");
            connects["Wit"] = oldConnect;
            File.Delete(database);
            ResetChecker();
            // Clears any DenyPurview one test installed, so later tests see the default purview
            // again.
            typeof(PurviewManager).GetField("purview", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ServiceManager.PurviewManager, null);
        }

        // WitSession 缓存创建过的检测对象
        void ResetChecker()
        {
            typeof(WitSession).GetField("_checker", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(session, null);
        }

        IUserManager UseTestChecker()
        {
            // These two settings make the session create LoginChecker as its safety check.
            props["SafeAssembly"] = "Module.Tests.dll";
            props["SafeClass"] = "Wit.Tests.LoginChecker";
            // 用户库从起始文件装载：默认组和角色取组、角色集中行的键
            File.WriteAllText(database, "<Database><Groups Type='Wit.Organizations.Group, Module'><Row ID='G1' Name='管理组' /></Groups>"
                + "<Roles Type='Wit.Organizations.Role, Module'><Row ID='R1' Name='管理员' /></Roles><Users Type='Wit.Organizations.User, Module'>"
                + "<Row ID='U1' Name='admin' UserName='张三' Password='pw' DefaultGroup='G1' DefaultRole='R1' />"
                + "<Row ID='U2' Name='nogroup' Password='pw' DefaultRole='R1' /><Row ID='U3' Name='norole' Password='pw' DefaultGroup='G1' /></Users></Database>");
            // The user store is loaded from the file named in AttachDbFilename. That file holds
            // one fully set-up user, one with no group and one with no role.
            connects["Wit"] = "Data Source=127.0.0.1;AttachDbFilename=" + database;
            // The reload rebuilds the managers, so the User manager reads the new store.
            ServiceManager.ComponentService.DocumentPath = ServiceManager.ComponentService.DocumentPath;
            // Returns null if the User manager does not implement IUserManager.
            return ServiceManager.ComponentService.GetManager<IUser>("User") as IUserManager;
        }

        // Runs action while a timer hands each new top modal window to answer (after the tick, so
        // answer may open further dialogs); answers are logged as "type:title[:message]". A window
        // left waiting for 5 s is closed.
        static List<string> Drive(Action action, Action<Form, int> answer)
        {
            List<string> log = new List<string>();
            Form last = null;
            int waited = 0;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    // A window that stays on top for more than 50 further ticks (about 5 s at 100
                    // ms) is closed, so a stuck dialog cannot hang the test.
                    if (top != null && top == last && ++waited > 50)
                        top.Close();
                    if (top == null || top == last)
                        return;
                    last = top;
                    waited = 0;
                    FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    log.Add(top.GetType().Name + ":" + top.Text + (text == null ? "" : ":" + text.GetValue(top)));
                    // log.Count is the 1-based number of the window, which LoginAs uses to answer
                    // only the first one.
                    top.BeginInvoke((Action)(() => answer(top, log.Count)));
                };
                timer.Start();
                // The timer is started before action, and the modal loops that action opens keep
                // delivering its ticks.
                action();
            }
            return log;
        }

        static void Close(Form f, int n)
        {
            f.Close();
        }

        // LoginWnd: 第一次填写并确定，之后（错误提示、再次出现的登录窗口）关闭
        static Action<Form, int> LoginAs(string name, string password)
        {
            return (f, n) =>
            {
                if (n > 1)
                {
                    f.Close();
                    return;
                }
                // Controls are looked up by Name in the window's top-level collection.
                f.Controls["nameText"].Text = name;
                f.Controls["passwordText"].Text = password;
                ((Button)f.Controls["okButton"]).PerformClick();
            };
        }

        InfoPanel Info
        {
            get { return desktop.MainWindow.MainPanel.Controls.OfType<InfoPanel>().First(); }
        }

        T InfoControl<T>(string name) where T : Control
        {
            // Searches nested children too. The [0] index throws if no control has that name.
            return (T)Info.Controls.Find(name, true)[0];
        }

        Control ModuleButton(string id, Type type)
        {
            // The exact type tells the icon button from the label button of the same module.
            return AllControls(desktop.MainWindow.OutlookBar).First(c => c.GetType() == type && c.Tag is Modules.Module && ((Modules.Module)c.Tag).ID == id);
        }

        static IEnumerable<Control> AllControls(Control c)
        {
            // Depth-first: each child comes right before its own descendants.
            return c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(AllControls(k)));
        }

        static void Raise(Control c, string method, EventArgs e)
        {
            // The method is resolved on Control, and Invoke still runs the control's override.
            // Because the name is given alone, it must not be overloaded on Control.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        [Fact]
        public void ShippedInstallRefusesLoginInLoginWnd()
        {
            List<string> log = Drive(() => desktop.OpenModule("Sample"), LoginAs("admin", "pw"));
            // With the shipped safety settings, the check fails. The login window, an error box
            // and a second login window appear, and the last is closed.
            Assert.Equal(3, log.Count);
            Assert.StartsWith("LoginWnd:", log[0]);
            Assert.StartsWith("MessageBoxForm:错误:授权检测失败：", log[1]);
            Assert.StartsWith("LoginWnd:", log[2]);
            Assert.False(session.IsLogined);
            Assert.Same(desktop.DefaultModule, desktop.ActiveModule);
        }

        [Fact]
        public void LoginBehindTestCheckerRefusesEachWrongCase()
        {
            IUserManager users = UseTestChecker();
            int checks = LoginChecker.Logins;
            foreach (string[] c in new[] {
                new[] { "nobody", "pw", "用户名称错误！" }, new[] { "admin", "x", "口令错误！" },
                new[] { "nogroup", "pw", "还没为该用户分配组，请联系管理员！" }, new[] { "norole", "pw", "还没为该用户分配角色，请联系管理员！" } })
                Assert.Equal(c[2], Assert.Throws<Exception>(() => session.Login(c[0], c[1])).Message);
            // The safety check runs on every attempt, including the four that fail.
            Assert.Equal(checks + 4, LoginChecker.Logins);
            Assert.False(session.IsLogined);
            Assert.False(users.GetFormName("nogroup").IsLogin);
        }

        [Fact]
        public void LoginThroughLoginWndOpensModuleAndLogoutResetsInfoPanel()
        {
            IUserManager users = UseTestChecker();
            Assert.Equal(new[] { "LoginWnd:用户登录" },
                Drive(() => Raise(ModuleButton("Sample", typeof(OutlookBar_LabelButton)), "OnClick", EventArgs.Empty), LoginAs("admin", "pw")));
            Assert.True(session.IsLogined);
            Assert.Equal("示例模块", desktop.ActiveModule.Name);
            IUser admin = users.GetFormName("admin");
            Assert.True(admin.IsLogin);
            Assert.Equal(ShellHelper.GetMachineIP(), admin.LoginIP);
            // The label joins the user's UserName, role name and group name with slashes.
            Assert.Equal("张三/管理员/管理组", InfoControl<Label>("userLabel").Text);

            int logouts = LoginChecker.Logouts;
            session.Logout();
            Assert.False(session.IsLogined);
            Assert.False(users.GetFormName("admin").IsLogin);
            Assert.Equal("欢迎您的使用！", InfoControl<Label>("userLabel").Text);
            Assert.Equal(logouts + 1, LoginChecker.Logouts);

            // This overload logs in an existing user object with no password, and the session
            // keeps that very object.
            session.Login(admin);
            Assert.True(session.IsLogined && admin.IsLogin);
            Assert.Same(admin, session.CurrentUser);
        }

        [Fact]
        public void PickerListsTheStoresUsersByName()
        {
            UseTestChecker();
            using (var form = new SelectComponentForm<IUser>("User"))
                Assert.Equal(new[] { "admin", "nogroup", "norole" }, form.Controls.OfType<BaseTreeView>().Single().Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void OpenPrevNextCloseKeepMenusToolBarAndInfoPanelInStep()
        {
            UseTestChecker();
            session.Login("admin", "pw");
            ComboBox list = InfoControl<ComboBox>("viewCmb");
            MainWindow window = desktop.MainWindow;
            Func<string> menus = () => string.Join(",", window.MainMenu.Items.Cast<ToolStripItem>().Select(i => i.Text)) + "|" +
                string.Join(",", window.MainToolBar.Items.Cast<ToolStripItem>().Select(i => i.Text));

            Raise(ModuleButton("Sample", typeof(OutlookBar_IconButton)), "OnClick", EventArgs.Empty);
            Modules.Module sample = desktop.ActiveModule;
            Assert.Equal("Sample", sample.ID);
            Assert.Equal("Wit 业务平台 - 示例模块", window.Text);
            // The Sample module brings a one-menu bar and a tool bar with only Exit. The info
            // combo lists the default module and Sample.
            Assert.Equal("文件(&F)|退出", menus());
            Assert.Equal(new object[] { desktop.DefaultModule, sample }, list.Items.Cast<object>());
            Assert.Same(sample, list.SelectedItem);

            // Next from the last open module wraps around to the default module.
            Raise(InfoControl<Button>("nextButton"), "OnClick", EventArgs.Empty);
            Assert.Same(desktop.DefaultModule, desktop.ActiveModule);
            Assert.Same(desktop.DefaultModule, list.SelectedItem);
            // The default module shows File and Help, and its tool bar holds About, a separator
            // with empty text, and Exit.
            Assert.Equal("文件(&F),帮助(&H)|关于,,退出", menus());
            Raise(InfoControl<Button>("preButton"), "OnClick", EventArgs.Empty);
            Assert.Same(sample, desktop.ActiveModule);
            // Choosing a module in the combo makes it the active module.
            list.SelectedItem = desktop.DefaultModule;
            Assert.Same(desktop.DefaultModule, desktop.ActiveModule);
            list.SelectedItem = sample;

            Raise(InfoControl<Button>("closeButton"), "OnClick", EventArgs.Empty);
            Assert.Same(desktop.DefaultModule, desktop.ActiveModule);
            // Closing Sample removes it from the combo and returns to the default module.
            Assert.Equal(new object[] { desktop.DefaultModule }, list.Items.Cast<object>());
            Assert.Equal("文件(&F),帮助(&H)|关于,,退出", menus());
            // Closing while the default module is active leaves it open and active.
            Raise(InfoControl<Button>("closeButton"), "OnClick", EventArgs.Empty);
            Assert.Same(desktop.DefaultModule, desktop.ActiveModule);
        }

        [Fact]
        public void ComponentDroppedOnModuleButtonOpensModuleAndShowsIt()
        {
            IUserManager users = UseTestChecker();
            session.Login("admin", "pw");
            Modules.Module sample = ServiceManager.ModuleService.Modules.First(m => m.ID == "Sample");
            BaseView old = sample.View;
            ShowView view = new ShowView();
            sample.View = view;
            try
            {
                IUser user = users.GetFormName("norole");
                DragEventArgs drop = new DragEventArgs(new DataObject(user), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move);
                // 落在导航条本身上的拖放没有模块，不处理
                Raise(desktop.MainWindow.OutlookBar, "OnDragDrop", drop);
                Assert.Same(desktop.DefaultModule, desktop.ActiveModule);
                // A drop on a module's icon button opens that module and passes the component to
                // the view's ShowComponent.
                Raise(ModuleButton("Sample", typeof(OutlookBar_IconButton)), "OnDragDrop", drop);
                Assert.Same(sample, desktop.ActiveModule);
                Assert.Same(user, view.Shown);
                // 视图拒绝关闭时退出不成功
                view.Refuse = true;
                // Exit returns false as soon as a view refuses to close.
                Assert.False(desktop.Exit());
                view.Refuse = false;
                desktop.CloseModule(sample);
            }
            finally
            {
                // Puts back the module's own view, so later tests see the module as configured.
                sample.View = old;
            }
        }

        [Fact]
        public void MenuAndToolBarItemsFromTheMenuFileRunTheirCommands()
        {
            MainWindow window = desktop.MainWindow;
            ToolStripMenuItem help = (ToolStripMenuItem)window.MainMenu.Items[1];
            ToolStripItem about = help.DropDownItems[0];
            Assert.Equal("关于(&A)...", about.Text);
            // Text and shortcut come from the menu file: the first Help item is About with Ctrl+A.
            Assert.Equal(Keys.Control | Keys.A, ((ToolStripMenuItem)about).ShortcutKeys);
            Assert.IsType<ToolStripSeparator>(window.MainToolBar.Items[1]);
            string shown = "MessageBoxForm:提示:" + props["SystemTitle"] + "版本 " + typeof(Desktop).Assembly.GetName().Version;
            // The menu item and the first tool bar button both show the same about box, which
            // Close dismisses.
            Assert.Equal(new[] { shown }, Drive(about.PerformClick, Close));
            Assert.Equal(new[] { shown }, Drive(window.MainToolBar.Items[0].PerformClick, Close));
            Assert.Equal(new[] { "文件(&F)", "帮助(&H)" }, new Window.Default.DefaultMenuBar().CreateMenu().Select(i => i.Text));

            // 用户关闭主窗口只是隐藏，程序退出（Application.Exit）时不拦
            using (MainWindow other = new MainWindow())
            {
                other.Show();
                other.Close();
                Assert.True(!other.Visible && !other.IsDisposed);
                MethodInfo fire = typeof(Form).GetMethod("FireClosingEvents", BindingFlags.NonPublic | BindingFlags.Instance);
                // The closing events are raised directly with ApplicationExitCall, and a false
                // result shows the window does not cancel in that case.
                Assert.False((bool)fire.Invoke(other, new object[] { CloseReason.ApplicationExitCall, false }));
            }
        }

        [Fact]
        public void ModuleItemsDeniedByPurviewAreDisabled()
        {
            UseTestChecker();
            session.Login("admin", "pw");
            typeof(PurviewManager).GetField("purview", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ServiceManager.PurviewManager, new DenyPurview());
            // Menu and tool bar are built straight from the menu file for the Sample module while
            // DenyPurview is installed.
            BaseMainMenu menu = new BaseMainMenu { MemuFile = "DefaultMenu.xml", MenuID = "Sample", ModuleID = "Sample" };
            BaseToolBar bar = new BaseToolBar { MemuFile = "DefaultMenu.xml", ToolBarID = "Sample", ModuleID = "Sample" };
            menu.Initialize();
            bar.Initialize();
            Assert.True(menu.Items[0].Enabled);
            // The top-level menu stays enabled while its first command, and the first tool bar
            // button, are disabled by purview.
            Assert.False(((ToolStripMenuItem)menu.Items[0]).DropDownItems[0].Enabled);
            Assert.False(bar.Items[0].Enabled);
        }

        [Fact]
        public void CommandThatFailsShowsExceptionWnd()
        {
            BaseMenuItem item = new BaseMenuItem("x", "x", null, Keys.None, "Module.dll", "Wit.NoSuchCommand");
            // Running this item's command fails, and the failure is shown in an ExceptionWnd
            // rather than escaping PerformClick.
            List<string> log = Drive(item.PerformClick, Close);
            Assert.Equal(new[] { "ExceptionWnd:错误" }, log);
        }
    }
}
