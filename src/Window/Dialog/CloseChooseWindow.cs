/*
 * A designer-built form titled for closing the main window, with a 337×164 client area. It has no
 * controls and no logic beyond layout. Its designer container stays null because
 * InitializeComponent never creates it, so Dispose only calls the base.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Wit.Window.Dialog
{
    public class CloseChooseWindow : System.Windows.Forms.Form
    {

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public CloseChooseWindow()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CloseChooseWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(337, 164);
            this.Name = "CloseChooseWindow";
            this.Text = "关闭主窗口";
            this.ResumeLayout(false);

        }
    }
}
