namespace Wit.ACLs {
    /// <summary>
    /// 权限管理器
    /// </summary>
    public interface IACLManager : IComponentManager<IACL> {
        /// <summary>
        /// 获得对象权限列表
        /// </summary>
        /// <param name="component">对象</param>
        /// <returns>权限列表</returns>
        IACL GetComponentACL(IComponent component);

        /// <summary>
        /// 获得对象类型权限列表
        /// </summary>
        /// <param name="componentType">对象类型</param>
        /// <returns>权限列表</returns>
        IACL GetComponentACL(string componentType);
    }
}
