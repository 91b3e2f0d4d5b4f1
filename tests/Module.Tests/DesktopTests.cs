using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Wit.Services;
using Wit.Window;
using Wit.Window.Authorize;
using Wit.Window.Controls;
using Wit.Window.Dialog;
using Xunit;

namespace Wit.Tests
{
    public class DesktopTests
    {
        static Desktop Start()
        {
            ServiceManager.InitializeServices();
            if (Desktop.Instance.MainWindow == null)
                Desktop.Instance.Initialize();
            return Desktop.Instance;
        }

        // Runs action while a timer hands each new top modal window to answer (after the tick, so
        // answer may open further dialogs); answers are logged as "type:title[:message]".
        static List<string> Drive(Action action, Action<Form, int> answer)
        {
            List<string> log = new List<string>();
            Form last = null;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    if (top == null || top == last)
                        return;
                    last = top;
                    FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    log.Add(top.GetType().Name + ":" + top.Text + (text == null ? "" : ":" + text.GetValue(top)));
                    top.BeginInvoke((Action)(() => answer(top, log.Count)));
                };
                timer.Start();
                action();
            }
            return log;
        }

        static void Close(Form f, int n)
        {
            f.Close();
        }

        [Fact]
        public void ShippedInstallRefusesLoginInLoginWnd()
        {
            Desktop desktop = Start();
            List<string> log = Drive(() => desktop.OpenModule("Sample"), (f, n) =>
            {
                if (n == 1)
                {
                    f.Controls["nameText"].Text = "admin";
                    ((Button)f.Controls["okButton"]).PerformClick();
                }
                else
                    f.Close();
            });
            Assert.Equal(3, log.Count);
            Assert.StartsWith("LoginWnd:", log[0]);
            Assert.StartsWith("MessageBoxForm:错误:授权检测失败：", log[1]);
            Assert.StartsWith("LoginWnd:", log[2]);
            Assert.False(WitSession.Instance.IsLogined);
            Assert.Same(desktop.DefaultModule, desktop.ActiveModule);
        }

        [Fact]
        public void MenuAndToolBarItemsFromTheMenuFileRunTheirCommands()
        {
            MainWindow window = Start().MainWindow;
            ToolStripMenuItem help = (ToolStripMenuItem)window.MainMenu.Items[1];
            ToolStripItem about = help.DropDownItems[0];
            Assert.Equal("关于(&A)...", about.Text);
            Assert.Equal(Keys.Control | Keys.A, ((ToolStripMenuItem)about).ShortcutKeys);
            Assert.IsType<ToolStripSeparator>(window.MainToolBar.Items[1]);
            string shown = "MessageBoxForm:提示:" + ServiceManager.SystemService.SystemProperties["SystemTitle"] + "版本 " + typeof(Desktop).Assembly.GetName().Version;
            Assert.Equal(new[] { shown }, Drive(about.PerformClick, Close));
            Assert.Equal(new[] { shown }, Drive(window.MainToolBar.Items[0].PerformClick, Close));
        }

        [Fact]
        public void CommandThatFailsShowsExceptionWnd()
        {
            BaseMenuItem item = new BaseMenuItem("x", "x", null, Keys.None, "Module.dll", "Wit.NoSuchCommand");
            List<string> log = Drive(item.PerformClick, Close);
            Assert.Equal(new[] { "ExceptionWnd:错误" }, log);
        }
    }
}
