/*
 * Login dialog. OK passes the trimmed user name and the untrimmed password to the session login.
 * When the login throws, the dialog shows the exception message and stays open; otherwise it
 * closes with OK. Cancel and Escape close it with Cancel.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Wit.Window.Controls;

namespace Wit.Window.Authorize
{
    /// <summary>
    /// 登录窗口，登录成功后以DialogResult.OK关闭，失败时提示并保持打开
    /// </summary>
    public class LoginWnd : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameText;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox passwordText;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        public LoginWnd()
        {
            InitializeComponent();

            string bgImage = ShellHelper.GetSysLoginBgImage();
            // The background image is optional; when no file exists at that path, the form keeps
            // its default background.
            if (File.Exists(bgImage))
                this.BackgroundImage = Image.FromFile(bgImage.Replace('\\', Path.DirectorySeparatorChar));
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                WitSession.Instance.Login(nameText.Text.Trim(), passwordText.Text);
            }
            catch (Exception ex)
            {
                MsgBox.ShowErrorDialog(ex.Message);
                return;
            }
            // Setting DialogResult on a modal form closes it, which is why the failure path
            // returns first.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameText = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordText = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.BackColor = System.Drawing.Color.Transparent;
            this.nameLabel.Location = new System.Drawing.Point(60, 103);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(60, 20);
            this.nameLabel.Text = "用户名:";
            // 
            // nameText
            // 
            this.nameText.Location = new System.Drawing.Point(124, 100);
            this.nameText.Name = "nameText";
            this.nameText.Size = new System.Drawing.Size(160, 21);
            this.nameText.TabIndex = 0;
            // 
            // passwordLabel
            // 
            this.passwordLabel.BackColor = System.Drawing.Color.Transparent;
            this.passwordLabel.Location = new System.Drawing.Point(60, 133);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(60, 20);
            this.passwordLabel.Text = "口令:";
            // 
            // passwordText
            // 
            this.passwordText.Location = new System.Drawing.Point(124, 130);
            this.passwordText.Name = "passwordText";
            this.passwordText.PasswordChar = '*';
            this.passwordText.Size = new System.Drawing.Size(160, 21);
            this.passwordText.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(136, 170);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(68, 26);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "确定";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(216, 170);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(68, 26);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "取消";
            // 
            // LoginWnd
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(360, 220);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.nameText);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.passwordText);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginWnd";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "用户登录";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
