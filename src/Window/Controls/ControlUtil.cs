/*
 * Static helpers for Windows Forms controls. One walks a control tree to lock editing and another
 * unlocks it. Four more wrap Control.Invoke and BeginInvoke so that any exception turns into a
 * null result.
 */
using System;
using System.Drawing;

using System.Windows.Forms;
namespace Wit.Window.Controls {
    /// <summary>
    /// 控件助手
    /// </summary>
    public class ControlUtil {
        /// <summary>
        /// 设置为只读
        /// </summary>
        /// <param name="control">控件</param>
        public static void SetControlReadOnly(Control control) {
            // Text, combo and date editors are disabled but given a white background, so they stay
            // readable instead of showing the disabled grey. The first matching type wins, and the
            // children of these controls are not visited.
            if (control is TextBox) {
                control.Enabled = false;
                control.BackColor = Color.White;
            } else if (control is RichTextBox) {
                control.Enabled = false;
                control.BackColor = Color.White;
            } else if (control is ComboBox) {
                control.Enabled = false;
                control.BackColor = Color.White;
            } else if (control is ToolBar) {
                // Only the toolbar buttons are disabled, and the toolbar itself stays enabled.
                foreach (ToolBarButton button in (control as ToolBar).Buttons)
                    button.Enabled = false;
            } else if (control is DataGrid) {
                (control as DataGrid).ReadOnly = true;
            } else if (control is Button) {
                control.Enabled = false;
            } else if (control is DateTimePicker) {
                control.Enabled = false;
                control.BackColor = Color.White;
            } else if (control is Form || control is Panel || control is UserControl || control is System.Windows.Forms.GroupBox) {
                foreach (Control subControl in control.Controls) {
                    SetControlReadOnly(subControl);
                }
            } else {
                // Any other control is disabled, and its children are walked as well.
                control.Enabled = false;
                foreach (Control subControl in control.Controls) {
                    SetControlReadOnly(subControl);
                }
            }
        }

        /// <summary>
        /// 设置为可编辑
        /// </summary>
        /// <param name="control">控件</param>
        public static void SetControlEnable(Control control) {
            // This does not fully undo SetControlReadOnly. Background colours set to white are not
            // restored, and every other control in the tree, containers included, is enabled
            // whether or not it was enabled before.
            if (control is ToolBar) {
                // As in the read-only walk, toolbars and data grids are not recursed into.
                foreach (ToolBarButton button in (control as ToolBar).Buttons)
                    button.Enabled = true;
            } else if (control is DataGrid) {
                (control as DataGrid).ReadOnly = false;
            } else {
                control.Enabled = true;
                foreach (Control subControl in control.Controls) SetControlEnable(subControl);
            }
        }

        /// <summary>
        /// 提交异步调用
        /// </summary>
        /// <param name="control">控件</param>
        /// <param name="dele">委托</param>
        /// <returns>异步调用记录</returns>
        public static object BeginInvoke(Control control, System.Delegate dele) {
            try {
                // BeginInvoke returns an IAsyncResult. Only failures to post the call, such as a
                // control without a handle, are caught here, and exceptions the delegate throws
                // later on the UI thread are not.
                return control.BeginInvoke(dele);
            } catch {
                return null;
            }
        }

        /// <summary>
        /// 提交异步调用
        /// </summary>
        /// <param name="control">控件</param>
        /// <param name="dele">委托</param>
        /// <param name="args">参数</param>
        /// <returns>异步调用记录</returns>
        public static object BeginInvoke(Control control, Delegate dele, object[] args) {
            try {
                return control.BeginInvoke(dele, args);
            } catch {
                return null;
            }
        }

        /// <summary>
        /// 同步调用
        /// </summary>
        /// <param name="control">控件</param>
        /// <param name="dele">委托</param>
        /// <returns>调用结果</returns>
        public static object Invoke(Control control, System.Delegate dele) {
            try {
                // Control.Invoke rethrows exceptions from the delegate, so here they also become
                // null and cannot be told apart from a delegate that returns null.
                return control.Invoke(dele);
            } catch {
                return null;
            }
        }

        /// <summary>
        /// 同步调用
        /// </summary>
        /// <param name="control">控件</param>
        /// <param name="dele">委托</param>
        /// <param name="args">参数</param>
        /// <returns>调用结果</returns>
        public static object Invoke(Control control, System.Delegate dele, object[] args) {
            try {
                return control.Invoke(dele, args);
            } catch {
                return null;
            }
        }

    }
}
