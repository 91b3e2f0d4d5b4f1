/*
 * Event data that carries one optional command argument, fixed at construction and exposed
 * read-only through Args.
 */
using System;

namespace Wit.Window.Commands {
	/// <summary>
	/// 命令事件参数。
	/// </summary>
	public class CommandEventArgs : EventArgs {
		private object args;

		public CommandEventArgs() : this(null) {}

		public CommandEventArgs(object args) {
			this.args = args;
		}

		/// <summary>
		/// 获得参数。
		/// </summary>
		public object Args {
			get {
				return this.args;
			}
		}
	}
}
