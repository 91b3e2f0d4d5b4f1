/*
 * Shows a two-tab settings dialog: one tab holds property-window and logging options, the other
 * holds reminder-window options, with Apply, OK and Cancel buttons below. InitializeComponent
 * builds and lays out every control and wires the Load and button handlers. OK closes the form
 * only when Save returns true, Apply calls Save and keeps the form open, and Cancel closes it.
 * Cancel is also the form's CancelButton, so pressing Esc clicks it.
 */
#pragma warning disable 1591

namespace Wit.Window.Dialog
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	/// <summary>
	/// 系统窗口属性设置类
	/// </summary>
	public class OptionWnd : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox checkBoxContentClickable;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox timeText;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox checkBox3;
		private System.Windows.Forms.CheckBox checkBox2;
		private System.Windows.Forms.Button applyButton;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox isModalPropertyWndCheckbox;
		private System.Windows.Forms.CheckBox isOutputLogCheckbox;
		private System.Windows.Forms.CheckBox checkBox4;


		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public OptionWnd()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent never assigns components, so it stays null here and this
				// check keeps Dispose from throwing.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.isModalPropertyWndCheckbox = new System.Windows.Forms.CheckBox();
			this.isOutputLogCheckbox = new System.Windows.Forms.CheckBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.checkBox3 = new System.Windows.Forms.CheckBox();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.timeText = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.checkBoxContentClickable = new System.Windows.Forms.CheckBox();
			this.cancelButton = new System.Windows.Forms.Button();
			this.OKButton = new System.Windows.Forms.Button();
			this.applyButton = new System.Windows.Forms.Button();
			this.checkBox4 = new System.Windows.Forms.CheckBox();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Location = new System.Drawing.Point(8, 7);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(424, 272);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.groupBox2);
			this.tabPage1.Location = new System.Drawing.Point(4, 21);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(416, 247);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "属性";
			// 
			// groupBox2
			// 
			
			this.groupBox2.Controls.Add(this.checkBox4);
			this.groupBox2.Controls.Add(this.isModalPropertyWndCheckbox);
			this.groupBox2.Controls.Add(this.isOutputLogCheckbox);
			
			
			this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox2.Location = new System.Drawing.Point(0, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(416, 247);
			this.groupBox2.TabIndex = 15;
			this.groupBox2.TabStop = false;
			// 
			// isModalPropertyWndCheckbox
			// 
			this.isModalPropertyWndCheckbox.Location = new System.Drawing.Point(16, 44);
			this.isModalPropertyWndCheckbox.Name = "isModalPropertyWndCheckbox";
			this.isModalPropertyWndCheckbox.Size = new System.Drawing.Size(159, 24);
			this.isModalPropertyWndCheckbox.TabIndex = 15;
			this.isModalPropertyWndCheckbox.Text = "属性窗口使用模式显示";
			// 
			// isOutputLogCheckbox
			// 
			this.isOutputLogCheckbox.Location = new System.Drawing.Point(16, 20);
			this.isOutputLogCheckbox.Name = "isOutputLogCheckbox";
			this.isOutputLogCheckbox.Size = new System.Drawing.Size(88, 24);
			this.isOutputLogCheckbox.TabIndex = 14;
			this.isOutputLogCheckbox.Text = "输出日志";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.groupBox3);
			this.tabPage2.Location = new System.Drawing.Point(4, 21);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(416, 247);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "提醒窗口";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.groupBox1);
			this.groupBox3.Controls.Add(this.label2);
			this.groupBox3.Controls.Add(this.timeText);
			this.groupBox3.Controls.Add(this.label1);
			this.groupBox3.Controls.Add(this.checkBox1);
			this.groupBox3.Controls.Add(this.checkBoxContentClickable);
			this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox3.Location = new System.Drawing.Point(0, 0);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(416, 247);
			this.groupBox3.TabIndex = 35;
			this.groupBox3.TabStop = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.checkBox3);
			this.groupBox1.Controls.Add(this.checkBox2);
			this.groupBox1.Location = new System.Drawing.Point(24, 104);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(376, 80);
			this.groupBox1.TabIndex = 14;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "提醒内容";
			// 
			// checkBox3
			// 
			this.checkBox3.Location = new System.Drawing.Point(32, 46);
			this.checkBox3.Name = "checkBox3";
			this.checkBox3.Size = new System.Drawing.Size(104, 24);
			this.checkBox3.TabIndex = 15;
			this.checkBox3.Text = "流程任务提醒";
			// 
			// checkBox2
			// 
			this.checkBox2.Location = new System.Drawing.Point(32, 22);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.Size = new System.Drawing.Size(88, 24);
			this.checkBox2.TabIndex = 14;
			this.checkBox2.Text = "邮件提醒";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(240, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(29, 12);
			this.label2.TabIndex = 11;
			this.label2.Text = "分钟";
			// 
			// timeText
			// 
			this.timeText.Location = new System.Drawing.Point(152, 41);
			this.timeText.Name = "timeText";
			this.timeText.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.timeText.Size = new System.Drawing.Size(80, 21);
			this.timeText.TabIndex = 10;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(40, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(107, 12);
			this.label1.TabIndex = 9;
			this.label1.Text = "窗口显示延隔时间:";
			// 
			// checkBox1
			// 
			this.checkBox1.Location = new System.Drawing.Point(24, 16);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(134, 24);
			this.checkBox1.TabIndex = 8;
			this.checkBox1.Text = "显示提醒窗口";

			// 
			// checkBoxContentClickable
			// 
			this.checkBoxContentClickable.Location = new System.Drawing.Point(24, 72);
			this.checkBoxContentClickable.Name = "checkBoxContentClickable";
			this.checkBoxContentClickable.Size = new System.Drawing.Size(160, 24);
			this.checkBoxContentClickable.TabIndex = 1;
			this.checkBoxContentClickable.Text = "点击窗口打开相关模块";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(352, 288);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(72, 24);
			this.cancelButton.TabIndex = 38;
			this.cancelButton.Text = "取消(&C)";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// OKButton
			// 
			this.OKButton.Location = new System.Drawing.Point(264, 288);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(72, 24);
			this.OKButton.TabIndex = 37;
			this.OKButton.Text = "确定(&O)";
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// applyButton
			// 
			this.applyButton.Location = new System.Drawing.Point(176, 288);
			this.applyButton.Name = "applyButton";
			this.applyButton.Size = new System.Drawing.Size(72, 24);
			this.applyButton.TabIndex = 39;
			this.applyButton.Text = "应用(&A)";
			this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
			// 
			// checkBox4
			// 
			this.checkBox4.Location = new System.Drawing.Point(16, 69);
			this.checkBox4.Name = "checkBox4";
			this.checkBox4.Size = new System.Drawing.Size(159, 24);
			this.checkBox4.TabIndex = 16;
			// 
			// OptionWnd
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(440, 317);
			this.Controls.Add(this.applyButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.tabControl1);
			this.Name = "OptionWnd";
			this.Text = "属性窗口";
			this.Load += new System.EventHandler(this.OptionWnd_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		//	初始化。
		private void OptionWnd_Load(object sender, System.EventArgs e)
		{

		}
		//	保存。
		private bool Save()
		{
			return true;
		}
		//	单击取消按钮。
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		//	单击确定按钮。
		private void OKButton_Click(object sender, System.EventArgs e)
		{
			// A false result from Save keeps the dialog open.
			if(this.Save())
				this.Close();
		}
		//	单击应用按钮。
		private void applyButton_Click(object sender, System.EventArgs e)
		{
			this.Save();
		}

	}
}
#pragma warning restore 1591
