using System;
namespace Wit
{
    /// <summary>
	/// 组件状态
	/// </summary>
	public enum ComponentState
    {
		/// <summary>
		/// IRuledComponent exposes the state read-only, while IComponentObjectACL lets it be set to
		/// tie an ACL to a state.
		/// </summary>
		Working,
		InProcess,
		Released,
        Completed
	}

    /// <summary>
    /// 组件操作
    /// </summary>
    public enum ComponentOperation {
        /// <summary>
        /// 创建
        /// </summary>
        Created,
        /// <summary>
        /// 被选中
        /// </summary>
        Selected,
        /// <summary>
        /// 去除选中
        /// </summary>
        UnSelected,
        /// <summary>
        /// 添加子组件
        /// </summary>
        InsertedChild,
        /// <summary>
        /// 移除子组件
        /// </summary>
        RemovedChild,
        /// <summary>
        /// 去除所有子组件
        /// </summary>
        ClearedChildren,
        /// <summary>
        /// 属性发生变化
        /// </summary>
        PropertyChanged,
        /// <summary>
        /// 删除
        /// </summary>
        Deleted
    }

    /// <summary>
    /// 操作类型
    /// </summary>
    public enum OperationType {
        /// <summary>
        /// The operations checked by HasOperationGrant and IACL.IsGrant and set per line by
        /// IACLLine.SetPrivilege.
        /// </summary>
        View,
        Create,
        Read,
        Edit,
        Delete,
        Copy,
        SetState,
        SetOwner,
        Import,
        Export
    }

    /// <summary>
    /// 属性类型
    /// </summary>
    public enum PropertyType {
        String,
        Integer,
        Double,
        Decimal,
        DateTime,
        Boolean,
        Component,
        Enum,
        None
    }

    /// <summary>
    /// 登录委托
    /// </summary>
    public delegate void SessionLoginedHandle();

    /// <summary>
    /// 注销委托
    /// </summary>
    public delegate void SessionLogoutedHandle();

    /// <summary>
    /// 会话状态变化委托
    /// </summary>
    /// <param name="state">状态</param>
    public delegate void SessionStateChangedHandle(string state);

    /// <summary>
    /// 组件操作委托
    /// </summary>
    /// <param name="sender">源</param>
    /// <param name="args">参数</param>
    public delegate void ComponentOperationHandle(object sender, ComponentOperationArgs args);

	/// <summary>
	/// 公共组件接口
	/// </summary>
    public interface IComponent: IComparable
	{
        /// <summary>
        /// Handlers receive the source and ComponentOperationArgs.
        /// </summary>
        event ComponentOperationHandle Operation;

        /// <summary>
        /// 组件ID
        /// </summary>
        string ID {
            get;
            set;
        }

        /// <summary>
        /// 执行删除
        /// </summary>
        void Delete();
        
        /// <summary>
        /// 保存
        /// </summary>
        void Save();

        /// <summary>
        /// 是否具有操作授权
        /// </summary>
        /// <param name="operationType">操作类型</param>
        /// <returns></returns>
        bool HasOperationGrant(OperationType operationType);
	}

    /// <summary>
    /// 组件管理器
    /// </summary>
    public interface IComponentManager
    {
        /// <summary>
        /// The untyped manager lets ComponentService hand out managers by type string.
        /// IComponentManager&lt;T&gt; adds the typed members.
        /// </summary>
        void Delete(IComponent component);
        /// <summary>
        /// Returns IComponent. The generic interface redeclares Get to return T.
        /// </summary>
        IComponent Get(string ID);
        void Save(IComponent component);
        void Update();
    }
}
