/*
 * Borderless splash window centred on screen, with no control box or taskbar entry. Its background
 * is the flash.gif image from ServiceManager.ResourceService. Clicking it hides the window without
 * closing or disposing it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Wit.Services;


namespace Wit.Window.Dialog
{
    /// <summary>
    /// SplashScreenWnd 的摘要说明。
    /// </summary>
    public class SplashScreenWnd : System.Windows.Forms.Form
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

        public SplashScreenWnd()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();

            // Loaded after InitializeComponent, so the resource service must be available whenever
            // this window is constructed.
            this.BackgroundImage = ServiceManager.ResourceService.GetImage("flash.gif");
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows 窗体设计器生成的代码
        private void InitializeComponent()
        {
            AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            ClientSize = new System.Drawing.Size(496, 364);
            ControlBox = false;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashScreenWnd";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Click += new System.EventHandler(this.SplashScreenWnd_Click);

        }
        #endregion

        private void SplashScreenWnd_Click(object sender, EventArgs e)
        {
           // Hiding keeps the form alive, so its owner still has to close or dispose it.
           this.Visible = false;
        }
    }
}
