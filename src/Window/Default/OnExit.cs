/*
 * Exit command: asks the desktop to exit and ends the application only when that call returns
 * true.
 */
using System;
using System.Windows.Forms;

namespace Wit.Window.Default
{
    public class OnExit:Commands.AbstractCommand
    {
        public override void Run()
        {
            // 主窗口只拦用户的关闭，程序退出时照常关闭
            if (Desktop.Instance.Exit())
                Application.Exit();
        }
    }
}
