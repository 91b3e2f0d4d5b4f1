/*
 * Shows an exception's message above its full ToString text in a read-only scrolling box.
 * ShowException opens the window modally and disposes it once it is closed.
 */
using System;
using System.Windows.Forms;

namespace Wit.Window.Dialog
{
    /// <summary>
    /// 异常窗口，显示异常信息及其详细内容
    /// </summary>
    public class ExceptionWnd : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.TextBox detailText;
        private System.Windows.Forms.Button okButton;

        public ExceptionWnd(Exception ex)
        {
            InitializeComponent();

            messageLabel.Text = ex.Message;
            detailText.Text = ex.ToString();
        }

        /// <summary>
        /// 以模式窗口显示异常
        /// </summary>
        public static void ShowException(Exception ex)
        {
            using (ExceptionWnd wnd = new ExceptionWnd(ex))
            {
                wnd.ShowDialog();
            }
        }

        /// <summary>
        /// The OK button is both the accept and the cancel button, so Enter and Esc each close the
        /// dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.messageLabel = new System.Windows.Forms.Label();
            this.detailText = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Location = new System.Drawing.Point(12, 9);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(456, 40);
            this.messageLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            // 
            // detailText
            // 
            this.detailText.Location = new System.Drawing.Point(12, 52);
            this.detailText.Multiline = true;
            this.detailText.Name = "detailText";
            this.detailText.ReadOnly = true;
            this.detailText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.detailText.WordWrap = false;
            this.detailText.Size = new System.Drawing.Size(456, 200);
            this.detailText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(400, 262);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(68, 26);
            this.okButton.Text = "确定";
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            // 
            // ExceptionWnd
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(480, 300);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.detailText);
            this.Controls.Add(this.okButton);
            this.Name = "ExceptionWnd";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "错误";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
