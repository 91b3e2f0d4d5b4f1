using System.Windows.Forms;

namespace Wit.Window.Controls
{
	/// <summary>
	/// Summary description for BaseContextMenu.
	/// </summary>
	public class BaseContextMenu : ContextMenuStrip
	{
		public BaseContextMenu ()
		{
			
		}
		public virtual void Initialize()
		{

		}
	}
}
