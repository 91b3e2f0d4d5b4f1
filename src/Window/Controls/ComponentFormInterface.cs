/*
 * Interface for property windows that can be embedded in a control or shown modelessly or modally.
 * Its Show, ShowDialog and BringToFront members match the Form methods with the same signatures.
 */
using System.Windows.Forms;

namespace Wit.Window.Controls
{
    /// <summary>
    /// 属性窗口接口，由ComponentForm&lt;T&gt;实现
    /// </summary>
    public interface ComponentForm
    {
        /// <summary>
        /// 嵌入到指定控件中显示
        /// </summary>
        void SetParent(Control control);

        /// <summary>
        /// 要显示的组件
        /// </summary>
        void SetComponent(IComponent component);

        void Show();

        void Show(IWin32Window owner);

        DialogResult ShowDialog();

        DialogResult ShowDialog(IWin32Window owner);

        void BringToFront();
    }
}
