using System;

namespace Wit.Window.Commands
{
    /// <summary>
    /// 命令接口，菜单项和工具按钮点击时执行
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// 触发命令的菜单项或按钮
        /// </summary>
        object Owner { get; set; }

        /// <summary>
        /// 命令名称
        /// </summary>
        string Name { get; set; }

        bool IsEnabled { get; set; }

        bool IsChecked { get; set; }

        /// <summary>
        /// 执行命令
        /// </summary>
        void Run();
    }
}
