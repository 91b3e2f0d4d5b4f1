// Stand-in for Crystal Reports (CrystalDecisions.Windows.Forms): the viewer shows, as text, the report's
// name, the logon server and database of each table and the parameter values it was given.
using System.Text;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Windows.Forms
{
    public class CrystalReportViewer : Control
    {
        private TextBox textBox = new TextBox();
        private object reportSource;
        private ParameterFields parameterFieldInfo;

        public CrystalReportViewer()
        {
            textBox.Multiline = true;
            textBox.ReadOnly = true;
            textBox.Dock = DockStyle.Fill;
            Controls.Add(textBox);
        }

        /// <summary>
        /// In this stub, ActiveViewIndex and DisplayGroupTree only store their values and change
        /// nothing shown. The Crystal Reports viewer uses them to pick the active view and to show
        /// or hide the group tree.
        /// </summary>
        public int ActiveViewIndex { get; set; }

        public bool DisplayGroupTree { get; set; }

        /// <summary>
        /// Only a ReportDocument source is shown; any other source (such as a file path) adds nothing.
        /// </summary>
        public object ReportSource
        {
            get { return reportSource; }
            set
            {
                reportSource = value;
                ShowReport();
            }
        }

        public ParameterFields ParameterFieldInfo
        {
            get { return parameterFieldInfo; }
            set
            {
                parameterFieldInfo = value;
                ShowReport();
            }
        }

        private void ShowReport()
        {
            StringBuilder text = new StringBuilder();
            ReportDocument report = reportSource as ReportDocument;
            if (report != null)
            {
                text.AppendLine("Report: " + report.Name);
                foreach (Table table in report.Database.Tables)
                {
                    ConnectionInfo connection = table.LogOnInfo == null ? new ConnectionInfo() : table.LogOnInfo.ConnectionInfo;
                    text.AppendLine("Table: " + table.Name + " Server=" + connection.ServerName + " Database=" + connection.DatabaseName);
                }
            }
            if (parameterFieldInfo != null)
            {
                foreach (ParameterField field in parameterFieldInfo)
                {
                    foreach (ParameterValue value in field.CurrentValues)
                    {
                        ParameterDiscreteValue discreteValue = value as ParameterDiscreteValue;
                        if (discreteValue != null)
                            text.AppendLine("Parameter: " + field.ParameterFieldName + "=" + discreteValue.Value);
                    }
                }
            }
            Text = text.ToString();
            textBox.Text = Text;
        }
    }
}
