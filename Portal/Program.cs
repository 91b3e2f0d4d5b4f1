/*
 * Starts the desktop client: services initialize first, a splash window stays up while the desktop
 * initializes, then the main window's message loop runs.
 */
using System;
using System.Windows.Forms;
using Wit.Services;
using Wit.Window;
using Wit.Window.Dialog;

namespace Wit.Portal
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            ServiceManager.InitializeServices();
            SplashScreenWnd splash = new SplashScreenWnd();
            splash.Show();
            // Processes pending messages so the splash paints before the blocking initialization.
            Application.DoEvents();
            Desktop.Instance.Initialize();
            splash.Close();
            Application.Run(Desktop.Instance.MainWindow);
        }
    }
}
