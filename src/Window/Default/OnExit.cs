using System;
using System.Windows.Forms;

namespace Wit.Window.Default
{
    public class OnExit:Commands.AbstractCommand
    {
        public override void Run()
        {
            // 主窗口的Closing总是取消关闭，所以用ExitThread结束消息循环
            if (Desktop.Instance.Exit())
                Application.ExitThread();
        }
    }
}
