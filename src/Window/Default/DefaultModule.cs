/*
 * Defines the start-up module, setting its fixed ID, display name and icon file plus its own view,
 * menu bar and toolbar.
 */
namespace Wit.Window.Default
{
    public class DefaultModule : Wit.Modules.Module
    {
        public DefaultModule()
        {
            ID = "DefaultModule";
            Name = "默认窗口";
            View = new DefaultView();
            ViewMenu = new DefaultMenuBar();
            ViewToolBar = new DefaultToolBar();
            Image = "img3.ico";
        }
    }
}
