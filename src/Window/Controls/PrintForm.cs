/*
 * A form hosting a Crystal Reports viewer that shows the report for one business component.
 * Assigning Component builds logon details from the "Database" system property, a
 * semicolon-separated connection string. It then loads the .rpt file named after the component's
 * runtime type from the Document\Report folder under the assembly path. Logon is applied to every
 * report table, the component's ID is passed as the BillID parameter, and the report is placed in
 * the viewer. While a session is logged in, closing the form only hides it, so it can be shown
 * again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Wit.Services;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace Wit.Window.Controls
{
	/// <summary>
	/// 打印窗口。
	/// </summary>
	public class PrintForm : Form
	{
		private CrystalReportViewer crystalReportViewer1;
		private System.ComponentModel.Container components = null;
		private string documentPath;

		public PrintForm()
		{
			InitializeComponent();

			// These values replace the designer's size of 292 by 273 and are set after
			// InitializeComponent.
			ClientSize = new Size(792, 573);
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			documentPath = ShellHelper.GetAssemblyPath() + "\\Document\\Report\\";
		}

		public IComponent Component
		{
			set
			{
				TableLogOnInfo LogonInfo = new TableLogOnInfo();
                string databaseString = ServiceManager.SystemService.SystemProperties["Database"];
				//连接数据库参数
				foreach(string setting in databaseString.Split(";".ToCharArray())) {
					string trimSetting = setting.Trim().ToLower();
					if(trimSetting.StartsWith("data source")) LogonInfo.ConnectionInfo.ServerName = trimSetting.Substring(trimSetting.IndexOf("=") + 1).Trim();
					else if(trimSetting.StartsWith("initial catalog")) LogonInfo.ConnectionInfo.DatabaseName = trimSetting.Substring(trimSetting.IndexOf("=") + 1).Trim();
					else if(trimSetting.StartsWith("user id")) LogonInfo.ConnectionInfo.UserID = trimSetting.Substring(trimSetting.IndexOf("=") + 1).Trim();
					else if(trimSetting.StartsWith("password")) LogonInfo.ConnectionInfo.Password = setting.Trim().Substring(trimSetting.IndexOf("=") + 1).Trim();
				}

				//打开报表
				ReportDocument r = new ReportDocument();
				// A component whose type is named X loads X.rpt. Only the type name is used, not
				// its namespace.
				r.Load(documentPath + value.GetType().Name + ".rpt");

				// Every table in the report gets the same logon details.
				for(int i = 0; i <= r.Database.Tables.Count-1; i++)
					r.Database.Tables[i].ApplyLogOnInfo(LogonInfo);

				ParameterFields fields = new ParameterFields();
				ParameterField field = new ParameterField();
				ParameterDiscreteValue discreteValue = new ParameterDiscreteValue();
				ParameterRangeValue rangeValue = new ParameterRangeValue(); 

				// The report receives one discrete parameter, BillID, set to the component's ID.
				field.ParameterFieldName = "BillID";
				discreteValue.Value=value.ID; 
				field.CurrentValues.Add(discreteValue); 
				fields.Add(field); 

				ReportDocument old = crystalReportViewer1.ReportSource as ReportDocument;
				// The parameter values are set before the report source, so the new report starts
				// with BillID already supplied.
				crystalReportViewer1.ParameterFieldInfo = fields;
				crystalReportViewer1.ReportSource = r;
				// The report shown before is closed, releasing its file and temporary files.
				if(old != null) old.Close();
			}
		}

	
		protected override void Dispose( bool disposing )
		{
			if(disposing){
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.crystalReportViewer1 = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
			this.SuspendLayout();
			// 
			// crystalReportViewer1
			// 
			this.crystalReportViewer1.ActiveViewIndex = -1;
			this.crystalReportViewer1.DisplayGroupTree = false;
			this.crystalReportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.crystalReportViewer1.Location = new System.Drawing.Point(0, 0);
			this.crystalReportViewer1.Name = "crystalReportViewer1";
			this.crystalReportViewer1.ReportSource = @"D:\dev\InfoManage\Portal\bin\Debug\Document\Report\CarStockInApplyBill.rpt";
			this.crystalReportViewer1.Size = new System.Drawing.Size(292, 273);
			this.crystalReportViewer1.TabIndex = 1;
			// 
			// PrintForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Controls.Add(this.crystalReportViewer1);
			this.Name = "PrintForm";
			this.Text = "报表打印";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PrintForm_Closing);
			this.ResumeLayout(false);

		}

		private void PrintForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(WitSession.Instance.IsLogined) {
				// The close is cancelled and the form hidden, so it can be reused. Once no one is
				// logged in, closing proceeds normally.
				e.Cancel = true;
				this.Hide();
			}
		}
	}
}
