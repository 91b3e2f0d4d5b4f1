/*
 * Static helpers for message boxes. Error text that contains certain substrings is replaced by one
 * fixed network-error message. Other SQL and general exceptions are logged as system errors under
 * the current user's ID, or "Admin" when no user is set, and their message is shown. Info, yes/no
 * question and status bar helpers complete the set.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace Wit.Window.Controls
{
    /// <summary>
    /// 消息框辅助类
    /// </summary>
    public class MsgBox
    {
        /// <summary>
        /// 显示一个错误确认消息框
        /// </summary>
        /// <param name="message">消息</param>

        public static void ShowErrorDialog(string message)
        {
            // Any of the three case-sensitive substrings leads to the same fixed message; the
            // first match wins, and any other text is shown unchanged.
            if (message.IndexOf("命令定义") >= 0)
            {
                MessageBox.Show("网络异常，可能网络不稳定或传输错误！", 
                   "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if(message.ToString().IndexOf("超时") >= 0)
            {
                MessageBox.Show("网络异常，可能网络不稳定或传输错误！", 
                    "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (message.ToString().IndexOf("Open") >= 0)
            {
                MessageBox.Show("网络异常，可能网络不稳定或传输错误！",
                    "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                MessageBox.Show(message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        /// <summary>
        /// 显示一个异常信息
        /// </summary>
        /// <param name="err">异常对象</param>
        public static void ShowErrorDialog(Exception err)
        {
            // Socket errors skip logging and show the fixed text as an information dialog.
            System.Net.Sockets.SocketException netErr = err as System.Net.Sockets.SocketException;
            if (netErr != null)
            {
                MsgBox.ShowInfoDialog("网络异常，可能网络不稳定或传输错误！");
            }
            else
            {
                SqlException ex = err as SqlException;
                if (ex != null)
                {
                    // For SQL errors the full ToString, including the stack trace, is searched,
                    // not just the message.
                    if (ex.ToString().IndexOf("命令定义") >= 0)
                    {
                        MsgBox.ShowInfoDialog("网络异常，可能网络不稳定或传输错误！");
                        return;
                    }
                    else if (ex.ToString().IndexOf("超时") >= 0)
                    {
                        // The fixed text contains none of the substrings the string overload
                        // checks, so it is shown as given in an error dialog.
                        MsgBox.ShowErrorDialog("网络异常，可能网络不稳定或传输错误！");
                        return;
                    }

                    // Logging failures are swallowed so the error dialog still appears.
                    if (WitSession.Instance.CurrentUser != null)
                    {
                        try
                        {
                            Wit.Log.LogFacade.WriteSystemLog("系统异常", err.ToString(), WitSession.Instance.CurrentUser.ID);
                        }
                        catch (Exception ex1) { }
                    }
                    else
                    {
                        try
                        {
                            Wit.Log.LogFacade.WriteSystemLog("系统异常", err.ToString(), "Admin");
                        }
                        catch (Exception ex1) { }
                    }

                    MessageBox.Show(err.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
                else
                {
                    // For other exceptions only the message is searched.
                    if (err.Message.IndexOf("命令定义") >= 0)
                    {
                        MsgBox.ShowInfoDialog("网络异常，可能网络不稳定或传输错误！");
                        return;
                    }
                    else if (err.Message.ToString().IndexOf("超时") >= 0)
                    {
                        MsgBox.ShowErrorDialog("网络异常，可能网络不稳定或传输错误！");
                        return;
                    }

                    if (WitSession.Instance.CurrentUser != null)
                    {
                        try
                        {
                            Wit.Log.LogFacade.WriteSystemLog("系统异常", err.ToString(), WitSession.Instance.CurrentUser.ID);
                        }
                        catch (Exception ex1) { }
                    }
                    else
                    {
                        try
                        {
                            Wit.Log.LogFacade.WriteSystemLog("系统异常", err.ToString(), "Admin");
                        }
                        catch (Exception ex1) { }
                    }
                    MessageBox.Show(err.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        /// <summary>
        /// 显示一个普通消息
        /// </summary>
        /// <param name="message"></param>
        public static void ShowInfoDialog(string message)
        {
            MessageBox.Show(message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }


        public static DialogResult ShowQuestionDialog(string message)
        {
            // The second button, No, is the default, so pressing Enter answers no.
            return MessageBox.Show(message, "提醒", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        }


        public static void ShowSuccessOperationMessage(string message)
        {
            // Shows the text in the main window's status bar instead of a dialog.
            Desktop.Instance.MainWindow.MainStatusBar.ShowMessage(message);
        }
    }
}
