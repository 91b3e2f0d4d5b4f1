/*
 * Base for module views embedded in the main window. SetParent docks the view to fill the given
 * control and adds it there, and Initialize comes after. CloseView lets a subclass refuse to close
 * by returning false.
 */
using System.Windows.Forms;

namespace Wit.Window.Controls
{
    /// <summary>
    /// 模块视图基类，模块打开时嵌入主窗口
    /// </summary>
    public class BaseView : UserControl
    {
        /// <summary>
        /// 初始化视图，在SetParent之后调用
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// 关闭视图，返回true表示可以关闭
        /// </summary>
        public virtual bool CloseView()
        {
            return true;
        }

        /// <summary>
        /// 将视图加入指定控件并充满它
        /// </summary>
        public virtual void SetParent(Control control)
        {
            Dock = DockStyle.Fill;
            control.Controls.Add(this);
        }

        /// <summary>
        /// 在视图中显示组件
        /// </summary>
        public virtual void ShowComponent(IComponent component)
        {
        }
    }
}
