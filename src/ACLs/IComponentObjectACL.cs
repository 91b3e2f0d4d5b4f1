namespace Wit.ACLs {
    /// <summary>
    /// 组件目录项授权表
    /// </summary>
    public interface IComponentObjectACL : IComponent {
        /// <summary>
        /// 组件目录项
        /// </summary>
        IComponentObject ComponentObject { get; set; }

        /// <summary>
        /// 组件状态
        /// </summary>
        ComponentState ComponentState { get; set; }

        /// <summary>
        /// 访问控制表
        /// </summary>
        IACL ACL { get; set; }
    }
}
