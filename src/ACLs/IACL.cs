using System.Collections.Generic;
using Wit.Organizations;
namespace Wit.ACLs
{
    /// <summary>
    /// 访问控制列表
    /// </summary>
	public interface IACL : INamedComponent
	{
		/// <summary>
		/// 访问控制列表项集
		/// </summary>
		IEnumerable<IACLLine> ACLLines{
			// Read-only sequence; lines change only through Add and Remove.
			get;
		}

		/// <summary>
		/// 添加访问控制列表项
		/// </summary>
		/// <param name="line">访问控制列表项</param>
		void Add(IACLLine line);

		/// <summary>
		/// 移除访问控制列表项
		/// </summary>
		/// <param name="line">访问控制列表项</param>
		void Remove(IACLLine line);

        /// <summary>
        /// 获得权限条目集
        /// </summary>
        /// <returns>权限条目集</returns>
        PrivilegeItem[] GetPrivilegeItems();

        /// <summary>
        /// 按照被授权者获得权限条目集
        /// </summary>
        /// <param name="accessor">被授权者</param>
        /// <returns>权限条目集</returns>
        PrivilegeItem[] GetPrivilegeItems(IAccessor accessor);

        /// <summary>
        /// 权验某种种操作的授权
        /// </summary>
        /// <param name="operationType">操作类型</param>
        /// <returns>验证结果</returns>
        bool IsGrant(OperationType operationType);

        /// <summary>
        /// 权验某人或组是否有某种操作的授权
        /// </summary>
        /// <param name="accessor">人或组</param>
        /// <param name="operationType">操作类型</param>
        /// <returns>验证结果</returns>
        bool IsGrant(IAccessor accessor, OperationType operationType);
	}
}
