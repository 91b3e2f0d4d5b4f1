/*
 * Runs the Web folder as a real site. It copies the folder to a temporary root, points the
 * connection file at an XML database with one user, and adds its own page deriving from UserForm.
 * It then starts the FastCGI server and nginx on free loopback ports and checks the HTML of each
 * form view. Both processes are killed and the copy deleted in the finally block.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Wit.Helpers;
using Xunit;

namespace Wit.Tests
{
    /// <summary>
    /// Web/ hosted by Mono's ASP.NET server (fastcgi-mono-server4) behind nginx, both on 127.0.0.1.
    /// </summary>
    public class WebTests
    {
        [Fact]
        public void UserFormShowsEachViewAndTheBaseErrors()
        {
            string root = Path.Combine(Path.GetTempPath(), "witweb" + Guid.NewGuid().ToString("N"));
            // The Web folder sits five directory levels above the folder of the test assembly.
            Copy(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(WebTests).Assembly.Location), "../../../../../Web")), root);
            string database = Path.Combine(root, "Wit.xml");
            // The user name holds encoded markup, so later asserts prove it is shown escaped
            // rather than as tags.
            File.WriteAllText(database, "<Database><Users Type=\"Wit.Organizations.User, Module\"><Row ID=\"u1\" Name=\"&lt;b&gt;张三&lt;/b&gt;\" /></Users></Database>");
            string connect = Path.Combine(root, "bin", "Document", "DataBaseConnect.xml");
            XDocument doc = XDocument.Load(connect);
            doc.Root.Element("ConnectionStrings").Element("ConnectionString").Value = Cryption.Encrypt("Data Source=127.0.0.1;AttachDbFilename=" + database);
            doc.Save(connect);
            // 测试自己的页：新建视图调用基类的 ShowSuccess 或 ShowException
            File.WriteAllText(Path.Combine(root, "Show.aspx"), "<%@ Page Language=\"C#\" Inherits=\"Wit.WebStart.UserForm\" %><script runat=\"server\">"
                + "protected override void ShowAddView() { if (Request[\"ok\"] != null) ShowSuccess(\"saved\"); else ShowException(\"boom\"); }</script>");
            int port = FreePort(), fastCgiPort = FreePort();
            string conf = Path.Combine(root, "nginx.conf");
            // Replaces the ports 8080 and 9000 in the copied nginx.conf with the free ports picked
            // above.
            File.WriteAllText(conf, File.ReadAllText(conf).Replace(":8080", ":" + port).Replace(":9000", ":" + fastCgiPort));
            Process server = Start("fastcgi-mono-server4", "/applications=/:" + root + " /socket=tcp:127.0.0.1:" + fastCgiPort);
            Process nginx = Start("nginx", "-p " + root + "/ -c nginx.conf");
            try
            {
                string site = "http://127.0.0.1:" + port, url = site + "/UserForm.aspx";
                // Polls every 500 ms, up to 120 times (60 seconds), until the content page answers
                // with its no-permission text, which shows the application is serving pages.
                for (int i = 0; i < 120 && !(Get(site + "/ContentPage.aspx") ?? "").Contains("没有权限"); i++)
                    Thread.Sleep(500);
                Assert.Contains("<p>新建: </p>", Get(url));
                Assert.Contains("<p>查看: &lt;b&gt;张三&lt;/b&gt;</p>", Get(url + "?id=u1"));
                Assert.Contains("<p>编辑: &lt;b&gt;张三&lt;/b&gt;</p>", Get(url + "?id=u1&operation=EDIT"));
                // An unknown id shows the not-found text, and an unknown operation shows an
                // ArgumentException.
                Assert.Contains("没有找到ID为&#39;u9&#39;", Get(url + "?id=u9"));
                Assert.Contains("ArgumentException", Get(url + "?id=u1&operation=Nothing"));
                Assert.Contains("<p>错误: boom</p>", Get(site + "/Show.aspx"));
                Assert.Contains("<p>saved</p>", Get(site + "/Show.aspx?ok=1"));
            }
            finally
            {
                nginx.Kill();
                server.Kill();
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Error responses still return their body, so error pages can be checked; null comes only
        /// when no response arrived.
        /// </summary>
        private static string Get(string url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = 30000;
            try
            {
                using (WebResponse response = request.GetResponse())
                    return new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }
            catch (WebException ex)
            {
                if (ex.Response == null)
                    return null;
                return new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }
        }

        private static Process Start(string file, string arguments)
        {
            return Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false });
        }

        /// <summary>
        /// Port 0 lets the system pick a free port, and stopping the listener releases it for the
        /// server.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void Copy(string from, string to)
        {
            // Each target path is made by replacing the source prefix, and the root is created
            // even when there are no subdirectories.
            foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(dir.Replace(from, to));
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                File.Copy(file, file.Replace(from, to));
        }
    }
}
