/*
 * Starts the services and then the desktop, but initializes the main window only if it is not
 * already set, because Desktop.Instance is shared across tests. It then checks the default module,
 * the window title, the two top-level menus, and that the Sample module belongs to the system
 * group.
 */
using System.Linq;
using System.Windows.Forms;
using Wit.Services;
using Wit.Window;
using Xunit;

namespace Wit.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsDesktopWithDefaultModuleMenusAndModules()
        {
            ServiceManager.InitializeServices();
            if (Desktop.Instance.MainWindow == null)
                Desktop.Instance.Initialize();
            Assert.Equal("DefaultModule", Desktop.Instance.ActiveModule.ID);
            Assert.Contains("默认窗口", Desktop.Instance.MainWindow.Text);
            string[] menus = Desktop.Instance.MainWindow.MainMenu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
            Assert.Equal(new[] { "文件(&F)", "帮助(&H)" }, menus);
            Assert.Contains(ServiceManager.ModuleService.Modules, m => m.ID == "Sample" && m.ModuleGroup.Name == "系统");
        }
    }
}
