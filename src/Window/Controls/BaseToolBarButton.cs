/*
 * Toolbar button that creates its command by reflection from an assembly name and a class name on
 * the first click and reuses it afterwards. Errors from creating or running the command go to the
 * exception window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Wit.Window.Commands;
using Wit.Window.Dialog;

namespace Wit.Window.Controls
{
    /// <summary>
    /// 工具按钮，点击时创建并执行配置的命令
    /// </summary>
    public class BaseToolBarButton : ToolStripButton
    {
        /// <summary>
        /// Each get returns a new separator, like BaseMenuItem.SeparatorMenuItem.
        /// </summary>
        public static ToolStripSeparator SeparatorBarButton
        {
            get { return new ToolStripSeparator(); }
        }

        private string assemblyName = "";
        private string className = "";
        private ICommand command = null;

        public BaseToolBarButton(string text, Image image, string assemblyName, string className)
            : base(text, image)
        {
            this.assemblyName = assemblyName;
            this.className = className;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            try
            {
                // 首次点击时创建命令，之后重复使用
                if (command == null)
                {
                    // When either name is missing, the click does nothing and command stays null,
                    // so this check repeats on every click.
                    if (string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(className))
                        return;
                    // If the class does not implement ICommand, the cast throws before the
                    // assignment, so command stays null and the next click tries again.
                    command = (ICommand)ShellHelper.CreateInstance(assemblyName, className);
                    command.Name = this.Text;
                    command.Owner = this;
                }
                command.Run();
            }
            catch (Exception ex)
            {
                ExceptionWnd.ShowException(ex);
            }
        }
    }
}
