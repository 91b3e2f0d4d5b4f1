using System;
using Wit.Organizations;
using Wit.ACLs;
namespace Wit
{
    /// <summary>
    /// 有规则组件
    /// </summary>
	public interface IRuledComponent: INamedComponent
	{
        /// <summary>
        /// 编号
        /// </summary>
        string Code
        {
            get;
            set;
        }

        /// <summary>
        /// 当前组件状态
        /// </summary>
        ComponentState ComponentState
        {
            // Read-only here; any state change goes through the implementation.
            get;
        }

        /// <summary>
        /// 拥有组ID
        /// </summary>
        string OwnerGroupID
        {
            // Owner group, role and user are held as ID strings, not as objects.
            get;
            set;
        }

        /// <summary>
        /// 拥有角色ID
        /// </summary>
        string OwnerRoleID
        {
            get;
            set;
        }

        /// <summary>
        /// 拥有用户ID
        /// </summary>
        string OwnerUserID
        {
            get;
            set;
        }

        /// <summary>
        /// 创建者ID
        /// </summary>
        string CreaterID
        {
            // Creator and updater are ID strings, each paired with its own time field.
            get;
            set;
        }

        /// <summary>
        /// 创建时间IDx
        /// </summary>
        DateTime CreateTimeID
        {
            get;
            set;
        }

        /// <summary>
        /// 更新者ID
        /// </summary>
        string UpdaterID
        {
            get;
            set;
        }

        /// <summary>
        /// 更新时间
        /// </summary>
        DateTime UpdateTime
        {
            // HasOperationGrant here takes a user, unlike the IComponent overload, which has no
            // user argument.
            get;
            set;
        }

        /// <summary>
        /// 验证对象的某操作权限
        /// </summary>
        /// <param name="operationType">操作类型</param>
        /// <param name="user">用户</param>
        /// <returns>验证结果</returns> 
        bool HasOperationGrant(OperationType operationType, IUser user);
	}
}
