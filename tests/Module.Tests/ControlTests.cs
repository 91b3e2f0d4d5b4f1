/*
 * Drives WinForms controls from Wit.Window and checks the state, layout or pixels that result. Ui
 * raises protected On… handlers by reflection, clicks link labels, and answers modal message boxes
 * from a timer. FormTest gives each test its own 420×260 host form and destroys it in Dispose.
 * TestLogFacade records system log lines in a static list, so the message box test can check what
 * was logged after pointing the DefaultLog settings at it. The tests cover the calendar, the image
 * picker, the outlook bar and icon panel, chart drawing, message boxes and a few dialogs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Wit.Log;
using Wit.Services;
using Wit.Window;
using Wit.Window.Controls;
using Wit.Window.Controls.ChartView;
using Wit.Window.Dialog;
using Xunit;

namespace Wit.Tests
{
    /// <summary>界面测试的辅助</summary>
    static class Ui
    {
        public static void Raise(Control c, string method, EventArgs e)
        {
            // The method is matched by name and by the exact runtime type of e, so e must be the
            // declared parameter type, such as MouseEventArgs for OnMouseDown. If nothing matches,
            // GetMethod returns null and Invoke throws NullReferenceException.
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
        }

        public static void ClickLink(Control link)
        {
            // Raises the click for the label's first link only.
            Raise(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(((LinkLabel)link).Links[0]));
        }

        /// <summary>依次点末页、后页、前页、首页、前页，返回页码</summary>
        public static string Page(Control bar)
        {
            foreach (string text in new[] { "末页", "后页", "前页", "首页", "前页" })
                ClickLink(bar.Controls.Cast<Control>().Single(c => c.Text == text));
            // Returns the one child whose text contains "/". Single throws if there is none or
            // more than one.
            return bar.Controls.Cast<Control>().Single(c => c.Text.Contains("/")).Text;
        }

        /// <summary>show弹出模态框后按下button，返回框的标题和消息</summary>
        public static string[] Answer(string button, Action show)
        {
            // Stays null if show never opens a modal form.
            string[] seen = null;
            using (Timer timer = new Timer { Interval = 50, Enabled = true })
            {
                timer.Tick += delegate
                {
                    // The timer ticks on the UI thread inside the modal loop that show starts, so
                    // the box is already open when a tick finds it.
                    Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                    if (box == null) return;
                    timer.Stop();
                    // The message comes from the form's private "msgbox_text" field. A modal form
                    // without that field makes GetField return null and the read throw.
                    seen = new[] { box.Text, (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box) };
                    // Clicking the named button ends the modal loop, which lets show return and
                    // the using block dispose the timer.
                    box.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
                };
                // The timer is already enabled, so its ticks arrive while show blocks.
                show();
            }
            return seen;
        }

        public static Bitmap Shot(Control c)
        {
            Bitmap b = new Bitmap(c.Width, c.Height);
            c.DrawToBitmap(b, new Rectangle(Point.Empty, c.Size));
            return b;
        }

        public static bool HasInk(Bitmap b, Rectangle area)
        {
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                    if (b.GetPixel(x, y).GetBrightness() < 0.3) return true;
            return false;
        }
    }

    /// <summary>测试用日志：记下写入的系统日志</summary>
    public class TestLogFacade : ILogFacade
    {
        /// <summary>
        /// Static and shared by all tests, so a test clears it before checking what was written.
        /// </summary>
        public static List<string> Written = new List<string>();
        public void WriteOperationLog(IOperationLog logEntity) { }
        public void WriteOperationLog(string operation, string objid, string obj, string userid) { }
        public void WriteSystemLog(ISystemLog logEntity) { }
        /// <summary>
        /// Stored as message|userid|context, for example "系统异常|Admin|" followed by the exception's
        /// text.
        /// </summary>
        public void WriteSystemLog(string message, string userid, string context) { Written.Add(message + "|" + userid + "|" + context); }
    }

    /// <summary>每个测试一个宿主窗口</summary>
    public abstract class FormTest : IDisposable
    {
        protected readonly Form form = new Form { ClientSize = new Size(420, 260) };

        protected T Show<T>(T c) where T : Control
        {
            form.Controls.Add(c);
            // The control is added before Show, so it gets its handle and layout inside a visible
            // form.
            form.Show();
            return c;
        }

        public void Dispose()
        {
            form.Dispose();
        }
    }

    public class ControlTests : FormTest
    {
        [Fact]
        public void CalendarSelectsDayMonthYearAndToday()
        {
            Calendar cal = Show(new Calendar());
            List<DateTime> changed = new List<DateTime>();
            cal.DateChanged += (s, d) => changed.Add(d);
            ComboBox month = cal.Controls.OfType<ComboBox>().Single();
            // All day blocks stay in the panel, and days a month lacks are hidden rather than
            // removed. That is why day(29) and day(31) can still be found in February 2001.
            Func<int, CalendarBlock> day = n => cal.Controls.OfType<Panel>().Single().Controls.OfType<CalendarBlock>().Single(b => b.Day == n);

            cal.Controls.OfType<NumericUpDown>().Single().Value = 2001;
            month.SelectedIndex = 0;
            // A left mouse-down on a block selects that day and raises DateChanged with it.
            Ui.Raise(day(31), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            Assert.Equal(new DateTime(2001, 1, 31), changed.Last());
            Assert.True(day(31).IsSelected);

            // 2001年2月没有31日，回到1日；1日是星期四，排在第一周第5格
            month.SelectedIndex = 1;
            Assert.Equal(new DateTime(2001, 2, 1), cal.SelectedDate);
            Assert.True(day(1).IsSelected && !day(31).IsSelected && !day(29).Visible);
            // x is four block widths, so the first day sits in column index 4. The first week sits
            // one block height down.
            Assert.Equal(new Point(4 * day(1).Width, day(1).Height), day(1).Location);

            // The calendar's only link label jumps to today and raises DateChanged.
            Ui.ClickLink(cal.Controls.OfType<LinkLabel>().Single());
            Assert.Equal(DateTime.Today, changed.Last());
        }

        [Fact]
        public void ImageSelectButtonListsFilteredImagesAndTakesThePickedOne()
        {
            string dir = Path.Combine(Path.GetTempPath(), "wit-images-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // b.jpg尺寸不对，c.png的扩展名不在过滤里
                new Bitmap(16, 16).Save(Path.Combine(dir, "a.gif"), ImageFormat.Gif);
                new Bitmap(32, 16).Save(Path.Combine(dir, "b.jpg"), ImageFormat.Jpeg);
                new Bitmap(16, 16).Save(Path.Combine(dir, "c.png"), ImageFormat.Png);
                File.WriteAllText(Path.Combine(dir, "readme"), "不是图片"); // 没有扩展名
                ImageSelectButton button = Show(new ImageSelectButton { ImagePath = dir, ImageSize = new Size(16, 16) });
                button.PerformClick();
                // The picker is already open after the first click. The Single below proves no
                // second panel was added.
                button.PerformClick(); // 已打开时不再开第二个
                ImageLayOutPanel panel = form.Controls.OfType<ImageLayOutPanel>().Single();
                // Only a.gif passes both the default filter and the 16×16 size, so the panel holds
                // a single PictureBox.
                Ui.Raise(panel.Controls.OfType<PictureBox>().Single(), "OnClick", EventArgs.Empty);
                Assert.Equal("a.gif", button.ImageName);
                Assert.Equal(Path.Combine(dir, "a.gif"), button.ImageFullName);
                Assert.Equal(new Size(16, 16), button.Image.Size);
                // Picking an image disposes the panel and clears the open flag, so the next click
                // can open a new panel.
                Assert.True(panel.IsDisposed && !button.open);

                // 没有过滤、不限尺寸时列出全部图片
                button.ImageFilter = null;
                button.ImageSize = Size.Empty;
                button.PerformClick();
                // With no filter and no size limit, the three images are listed but the
                // extensionless file is not: four files give three entries.
                Assert.Equal(3, form.Controls.OfType<ImageLayOutPanel>().Single().Controls.Count);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void OutlookBarLaysOutBandsAroundTheSelectedOneAndIconPanelStacksButtons()
        {
            OutlookBar bar = Show(new OutlookBar());
            // Initialize must run before bands are added.
            bar.Initialize();
            IconPanel icons = new IconPanel();
            object clicked = null;
            foreach (string tag in new[] { "a", "b" })
                icons.AddButton(tag, new Bitmap(32, 32), tag, (s, e) => clicked = ((Control)s).Tag);
            foreach (IconPanel band in new[] { icons, new IconPanel(), new IconPanel() })
                bar.AddBand("组", band);
            bar.Size = new Size(100, 300);
            Func<string> layout = () => string.Join(" ", bar.Controls.Cast<Control>().Select(b => b.Top + "+" + b.Height));
            // Each band header is 25 high. The selected band 0 takes the rest: 300 - 2×25 = 250,
            // followed by the two collapsed bands at 250 and 275.
            Assert.Equal("0+250 250+25 275+25", layout());
            // The button inside band 1 selects it, so the 250 pixels move to the second slot.
            bar.Controls[1].Controls.OfType<Button>().Single().PerformClick();
            Assert.Equal(1, bar.SelectedBand);
            Assert.Equal("0+25 25+250 275+25", layout());

            // 图标、文字、下一图标依次下排，所在组选中时居中
            Control[] items = icons.Controls.Cast<Control>().ToArray();
            // The first icon is at 10 and its label at 52. The next icon starts 30 below that
            // label.
            Assert.Equal(new[] { 10, 52, 52 + items[1].Height + 30 }, items.Take(3).Select(c => c.Top));
            bar.SelectedBand = 0;
            Assert.All(items, c => Assert.Equal((icons.ClientRectangle.Width - c.Width) / 2, c.Left));
            // LabelButton is the label of the last added button, so its click reports the tag "b".
            Ui.Raise(icons.LabelButton, "OnClick", EventArgs.Empty);
            Assert.Equal("b", clicked);

            // 先定尺寸再加组：选中组只占其余组按钮剩下的高度
            OutlookBar sized = Show(new OutlookBar());
            sized.Initialize();
            sized.Size = new Size(100, 300);
            for (int i = 0; i < 3; i++)
                sized.AddBand("组", new IconPanel());
            Assert.Equal("0+250 250+25 275+25", string.Join(" ", sized.Controls.Cast<Control>().Select(b => b.Top + "+" + b.Height)));
        }

        [Fact]
        public void IconButtonKeepsItsHoverBorderUntilThePointerLeaves()
        {
            IconPanel icons = Show(new IconPanel { Size = new Size(100, 200) });
            icons.AddButton("a", new Bitmap(32, 32), "a", (s, e) => { });
            PictureBox icon = icons.IconButton;
            Point at = icon.Location;
            // 指针真的停在图标上：Mono 换边框时送来的 MouseLeave 不收回边框
            Cursor.Position = icon.PointToScreen(new Point(16, 16));
            Ui.Raise(icon, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 16, 16, 0));
            // Pumps messages for about 300 ms, so deferred border work and any MouseLeave it
            // causes are handled before the check.
            for (int i = 0; i < 30; i++, System.Threading.Thread.Sleep(10)) Application.DoEvents();
            // While hovered, the icon has a single border and is shifted up and left by one pixel.
            Assert.Equal(new object[] { BorderStyle.FixedSingle, at - new Size(1, 1) }, new object[] { icon.BorderStyle, icon.Location });
            // The cursor leaves first, so this MouseLeave really removes the border and restores
            // the location.
            Cursor.Position = icons.PointToScreen(new Point(0, 150));
            Ui.Raise(icon, "OnMouseLeave", EventArgs.Empty);
            Assert.Equal(new object[] { BorderStyle.None, at }, new object[] { icon.BorderStyle, icon.Location });
        }

        [Fact]
        public void DrawChartDrawsAxesBarsLinesAndTakesOnlyFullData()
        {
            DrawChart chart = new DrawChart();
            using (Bitmap b = new Bitmap(600, 500))
            using (chart.g = Graphics.FromImage(b))
            {
                Func<int, int, Color> at = (x, y) => b.GetPixel(x, y);
                // 自带的13个样例值按默认13个刻度画线，末点在474,450-70*33/10
                chart.DrawLineData(Color.Blue, 1);
                // With integer arithmetic, 70×33/10 = 231, so the last point lands at y = 450 -
                // 231 = 219.
                Assert.Equal(Color.Blue.ToArgb(), at(474, 219).ToArgb());
                // Data is taken only when it has one value per X tick: 12 values are refused and
                // 13 accepted.
                Assert.False(chart.SetData(new int[12]));
                Assert.True(chart.SetData(Enumerable.Repeat(30, 13).ToArray()));
                // Cleared, so the pixel checks below see only what is drawn next.
                chart.g.Clear(Color.White);
                chart.DrawCross(Brushes.Black, 1, true);
                chart.DrawChartName("资金图", new Font("宋体", 12), Brushes.Black);
                // Zero blue at (300,420) and (80,200) marks dark axis pixels. The title must leave
                // dark ink in the 60×16 box starting at (270,30).
                Assert.True(at(300, 420).B == 0 && at(80, 200).B == 0 && Ui.HasInk(b, new Rectangle(270, 30, 60, 16)));

                // 柱高按Y轴刻度（每10单位33像素）：80顶到标签80的186、50顶到285，都从450往上
                chart.DrawChartBody(new[] { 80, 50 }, chart.g);
                // (115,190) is inside the bar for 80, (145,250) lies above the bar for 50, and
                // (145,290) is inside it.
                Assert.Equal(new[] { Color.Red, Color.White, Color.Red }.Select(c => c.ToArgb()), new[] { at(115, 190), at(145, 250), at(145, 290) }.Select(c => c.ToArgb()));

                // 居中折线从第一个刻度95起：420-30*400/10/12=320；不居中按柱的刻度：450-30*33/10=351
                chart.DrawLineData(Color.Blue, 1);
                chart.Xcenter = false;
                chart.DrawLineData(Color.Blue, 1);
                // Bars are 20 wide, one per X tick, drawn in lime over the lines.
                chart.DrawRecData(Color.Lime, 20);
                // 每个X刻度一根柱，第13根在454..474
                Assert.Equal(new[] { Color.Blue, Color.Blue, Color.Blue, Color.Lime, Color.Lime }.Select(c => c.ToArgb()), new[] { at(110, 320), at(200, 320), at(200, 351), at(95, 400), at(455, 400) }.Select(c => c.ToArgb()));
            }
        }

        [Fact]
        public void MsgBoxShowsNetworkErrorsAsOneMessageLogsTheRestAsksAndWritesTheStatusBar()
        {
            const string net = "网络异常，可能网络不稳定或传输错误！";
            Dictionary<string, string> props = ServiceManager.SystemService.SystemProperties;
            // Saves every DefaultLog entry, so the finally block can restore them.
            Dictionary<string, string> old = props.Where(p => p.Key.StartsWith("DefaultLog")).ToDictionary(p => p.Key, p => p.Value);
            props["DefaultLog"] = "Module.Tests.dll";
            // These two settings make the message box write its system log to TestLogFacade.
            props["DefaultLogFacade"] = typeof(TestLogFacade).FullName;
            try
            {
                foreach (string message in new[] { "命令定义无效", "连接超时", "Open失败" })
                    Assert.Equal(new[] { "错误", net }, Ui.Answer("OK", () => MsgBox.ShowErrorDialog(message)));
                Assert.Equal(new[] { "错误", "别的错" }, Ui.Answer("OK", () => MsgBox.ShowErrorDialog("别的错")));
                foreach (Exception e in new[] { new SocketException(), new Exception("命令定义无效"), new Exception("连接超时") })
                    Assert.Equal(new[] { e.Message.Contains("超时") ? "错误" : "提示", net }, Ui.Answer("OK", () => MsgBox.ShowErrorDialog(e)));

                TestLogFacade.Written.Clear();
                Exception err = new Exception("坏了");
                Assert.Equal(new[] { "错误", "坏了" }, Ui.Answer("OK", () => MsgBox.ShowErrorDialog(err)));
                // An ordinary exception shows its own message and writes exactly one system log
                // line. That line carries user "Admin" and the exception's full text as context.
                Assert.Equal(new[] { "系统异常|Admin|" + err }, TestLogFacade.Written);
            }
            finally
            {
                // The keys are removed first, so any key that did not exist before the test stays
                // absent.
                props.Remove("DefaultLog");
                props.Remove("DefaultLogFacade");
                foreach (KeyValuePair<string, string> p in old)
                    props[p.Key] = p.Value;
            }
            Assert.Equal(new[] { "提示", "完成" }, Ui.Answer("OK", () => MsgBox.ShowInfoDialog("完成")));
            DialogResult answer = DialogResult.None;
            // The question box is titled "提醒", and pressing Yes returns DialogResult.Yes to the
            // caller.
            Assert.Equal(new[] { "提醒", "继续?" }, Ui.Answer("Yes", () => answer = MsgBox.ShowQuestionDialog("继续?")));
            Assert.Equal(DialogResult.Yes, answer);

            ServiceManager.InitializeServices();
            if (Desktop.Instance.MainWindow == null)
                Desktop.Instance.Initialize();
            MsgBox.ShowSuccessOperationMessage("已保存");
            // A success message goes to the second item of the main window's status bar, not to a
            // dialog.
            Assert.Equal("已保存", Desktop.Instance.MainWindow.MainStatusBar.Items[1].Text);
        }

        [Fact]
        public void DialogsOpenAndClose()
        {
            OptionWnd option = new OptionWnd();
            option.Show();
            option.Controls.OfType<Button>().Single(b => b.Text == "应用(&A)").PerformClick();
            // Apply leaves the option window open; OK then closes it.
            Assert.True(option.Visible);
            option.Controls.OfType<Button>().Single(b => b.Text == "确定(&O)").PerformClick();
            CloseChooseWindow choose = new CloseChooseWindow();
            choose.Show();
            choose.Close();
            // Both forms were shown modelessly, so closing disposes them.
            Assert.True(option.IsDisposed && choose.IsDisposed);

            using (SplashScreenWnd splash = new SplashScreenWnd())
            {
                splash.Show();
                Assert.NotNull(splash.BackgroundImage);
                Ui.Raise(splash, "OnClick", EventArgs.Empty);
                // Clicking the splash hides it without disposing it; the using block disposes it.
                Assert.True(!splash.Visible && !splash.IsDisposed);
            }
        }
    }
}
