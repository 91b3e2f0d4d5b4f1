/*
 * Toolbar preset to toolbar ID and module ID "Default".
 */
using Wit.Window.Controls;
namespace Wit.Window.Default
{
    public class DefaultToolBar : BaseToolBar
    {
        public DefaultToolBar()
        {
            moduleid = "Default";
            toolbarid = "Default";
        }
    }
}
