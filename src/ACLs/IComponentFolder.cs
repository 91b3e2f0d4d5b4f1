using System.Collections.Generic;

namespace Wit.ACLs
{
    /// <summary>
	/// 组件目录
	/// </summary>
	public interface IComponentFolder : INamedComponent
	{
        /// <summary>
        /// 组件目录项集
        /// </summary>
        IEnumerable<IComponentObject> ComponentObjects
        {
            // Read-only; the folder declares no add or remove for its items.
            get;
        }

	}
}
