using Wit.Organizations;
namespace Wit.ACLs 
{
    /// <summary>
    /// 访问控制列表访问者类型
    /// </summary>
    public enum AccessorType
    {
        /// <summary>
        /// Explicit values, so reordering the members does not change their numbers.
        /// </summary>
        OwnerUser = 0,
        User = 1,
        Role = 2,
        Administrator = 3,
        Group = 4,
        EveryOne = 5
    }
        
    /// <summary>
    /// 访问控制列表条目
    /// </summary>
	public interface IACLLine : IComponent
	{
		/// <summary>
		/// 父访问控制列表
		/// </summary>
		IACL Parent
		{
			// The ACL this line belongs to.
			get;
			set;
		}

		/// <summary>
		/// 访问者类型
		/// </summary>
		AccessorType AccessorType
		{
			get;
			set;
		}

		/// <summary>
		/// 被授权者
		/// </summary>
		IAccessor Accessor
		{
			// Read together with AccessorType, which tells what kind of accessor this is.
			get;
			set;
		}

        /// <summary>
        /// 获得权限条目集
        /// </summary>
        /// <returns>权限条目集</returns>
        PrivilegeItem[] PrivilegeItems { get; }

        /// <summary>
        /// 设置某操作的授权
        /// </summary>
        /// <param name="operationType">操作类型</param>
        /// <param name="grantValue">授权值</param>
        void SetPrivilege(OperationType operationType, bool grantValue);

        /// <summary>
        /// 集成其它条目权限
        /// </summary>
        /// <param name="aclLine">接收集成的条目</param>
        void PlusPrivilege(IACLLine aclLine);
	}
}
