namespace Wit.Organizations
{
    /// <summary>
    /// 用户管理器
    /// </summary>
    public interface IUserManager : IComponentManager<IUser>
    {
        /// <summary>
        /// 按名称查找用户
        /// </summary>
        /// <param name="name">用户名称</param>
        /// <returns>用户，没有找到返回null</returns>
        IUser GetFormName(string name);
    }
}
