using System.Collections.Generic;
namespace Wit.ACLs
{
    /// <summary>
	/// 组件目录项
	/// </summary>
	public interface IComponentObject : INamedComponent
	{
        /// <summary>
        /// 授权表集
        /// </summary>
        IEnumerable<IComponentObjectACL> ComponentObjectACLs
        {
            // Read-only here; changes go through AddAComponentObjectACL and
            // RemoveComponentObjectACL.
            get;
        }

        /// <summary>
        /// 加入一个授权表
        /// </summary>
        /// <param name="acl">授权表</param>
        void AddAComponentObjectACL(IComponentObjectACL acl);

        /// <summary>
        /// 移除授权表
        /// </summary>
        /// <param name="acl">授权表</param>
        void RemoveComponentObjectACL(IComponentObjectACL acl);
	}
}
