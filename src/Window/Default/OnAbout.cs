/*
 * Shows an information box with the SystemTitle property followed by this assembly's version
 * number.
 */
using System;
using Wit.Services;
using Wit.Window.Controls;

namespace Wit.Window.Default
{
    /// <summary>
    /// 关于：显示系统标题和版本
    /// </summary>
    public class OnAbout : Commands.AbstractCommand
    {
        public override void Run()
        {
            MsgBox.ShowInfoDialog(ServiceManager.SystemService.GetSystemProperty("SystemTitle") + "版本 " + typeof(OnAbout).Assembly.GetName().Version);
        }
    }
}
