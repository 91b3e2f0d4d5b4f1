/*
 * Runs a command when the menu item is clicked. The command is either passed in directly or built
 * on the first click from an assembly name and class name through ShellHelper.CreateInstance, and
 * then kept in the command field for later clicks. Errors from creating or running the command are
 * shown through ExceptionWnd instead of being passed up. With the handler-based constructor the
 * handler runs from base.OnClick, and OnClick then returns early because command is null and both
 * names are empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Wit.Window.Commands;
using Wit.Window.Dialog;

namespace Wit.Window.Controls
{
	public class BaseMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Each read builds a new separator, so the same instance is never shared between two
        /// menus.
        /// </summary>
        public static ToolStripSeparator SeparatorMenuItem
        {
            get { return new ToolStripSeparator(); }
        }

		private string assemblyName = "";
		private string className = "";
		private ICommand command = null;

        public BaseMenuItem(string text)
            : base(text)
        { 
        }

        public BaseMenuItem(string text, string toolTipText, Image image, Keys keys, EventHandler handler)
            : base(text, image, handler, keys)
        {
            this.ToolTipText = toolTipText;
        }

		public BaseMenuItem(string text, string toolTipText, Image image, Keys keys, string assemblyName, string className)
            : base(text, image)
		{
			this.ToolTipText = toolTipText;
			this.assemblyName = assemblyName;
			this.className = className;
			this.ShortcutKeys = keys;
		}

		public BaseMenuItem(string text, string toolTipText, Image image, Keys keys, ICommand command)
            : base(text, image)
		{
			this.ToolTipText = toolTipText;
			this.ShortcutKeys = keys;
			this.command = command;
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			try
			{
				if (command == null)
				{
					if (string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(className))
						return;
					else
					{
						// The created command is cached in the field, so its Name and Owner are
						// set only once, on the first click that reaches this branch.
						command = (ICommand)ShellHelper.CreateInstance(assemblyName,className);
						command.Name = this.Text;
						command.Owner = this;
					}				
				}
				if (command!=null)
				{
					command.Run();
				}
			}
			catch (Exception ex)
			{
				ExceptionWnd.ShowException(ex);
			}
		}
	}//end class
}//end namespace
