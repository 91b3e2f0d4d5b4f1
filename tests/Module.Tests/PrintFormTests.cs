/*
 * Checks that PrintForm loads a report named after the component's type. The logon comes from the
 * Database system property and the BillID parameter from the component's ID. Assigning another
 * component closes the previous report. A second test checks that Close during a logged-in session
 * only hides the form. WithDatabase sets the connection string just for the call and restores the
 * shared properties afterwards.
 */
using System;
using System.Reflection;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using Wit.Services;
using Wit.Window.Controls;
using Xunit;

namespace Wit.Tests
{
    public class PrintFormTests
    {
        /// <summary>
        /// Named like the shipped Document/Report/User.rpt; nested so it cannot hide Wit.Organizations.User.
        /// </summary>
        public class User : IComponent
        {
            /// <summary>
            /// Members are stubs; only the type name, which selects the report, and ID, which
            /// becomes BillID, matter to these tests.
            /// </summary>
            public event ComponentOperationHandle Operation { add { } remove { } }
            public string ID { get; set; }
            public void Delete() { }
            public void Save() { }
            public bool HasOperationGrant(OperationType operationType) { return true; }
            public int CompareTo(object obj) { return 0; }
        }

        private static void WithDatabase(Action action)
        {
            var properties = ServiceManager.SystemService.SystemProperties;
            string old;
            // Whether the key existed decides whether finally restores the old value or removes
            // the key, so the shared properties end as they began.
            bool had = properties.TryGetValue("Database", out old);
            properties["Database"] = "Data Source=127.0.0.1;Initial Catalog=WitDB;User ID=sa;Password=Secret";
            try
            {
                action();
            }
            finally
            {
                if (had)
                    properties["Database"] = old;
                else
                    properties.Remove("Database");
            }
        }

        [Fact]
        public void ComponentLoadsItsReportWithLogonAndBillID()
        {
            WithDatabase(() =>
            {
                using (PrintForm form = new PrintForm())
                {
                    form.Component = new User { ID = "U001" };
                    // The viewer's Text carries the report name, each table's logon server and
                    // database, and the parameter values, so the test reads them from there.
                    string text = ((CrystalReportViewer)form.Controls[0]).Text;
                    Assert.Contains("Report: User", text);
                    // The catalog from the connection string appears lower-cased.
                    Assert.Contains("Table: User Server=127.0.0.1 Database=witdb", text);
                    Assert.Contains("Parameter: BillID=U001", text);
                    // 再打印一张时关掉前一张报表
                    var first = (ReportDocument)((CrystalReportViewer)form.Controls[0]).ReportSource;
                    form.Component = new User { ID = "U002" };
                    // After a second component is assigned, the first report document has no
                    // tables, which shows it was closed.
                    Assert.Empty(first.Database.Tables);
                }
            });
        }

        [Fact]
        public void ClosingWhileLoggedInHidesForm()
        {
            // Reads the singleton's private login flag by reflection so the test can simulate a
            // logged-in session and restore the flag afterwards.
            FieldInfo isLogined = typeof(WitSession).GetField("isLogined", BindingFlags.Instance | BindingFlags.NonPublic);
            bool old = (bool)isLogined.GetValue(WitSession.Instance);
            PrintForm form = new PrintForm();
            try
            {
                isLogined.SetValue(WitSession.Instance, true);
                form.Show();
                form.Close();
                // While logged in, Close only hides the form and leaves it undisposed, so finally
                // disposes it.
                Assert.False(form.Visible);
                Assert.False(form.IsDisposed);
            }
            finally
            {
                isLogined.SetValue(WitSession.Instance, old);
                form.Dispose();
            }
        }
    }
}
