namespace Wit.Organizations
{
    /// <summary>
    /// 用户
    /// </summary>
    public interface IUser : IAccessor
    {
        /// <summary>
        /// 用户姓名，登录用Name
        /// </summary>
        string UserName { get; set; }

        /// <summary>
        /// 口令
        /// </summary>
        string Password { get; set; }

        /// <summary>
        /// 默认组
        /// </summary>
        IGroup DefaultGroup { get; }

        /// <summary>
        /// 默认角色
        /// </summary>
        IRole DefaultRole { get; }

        /// <summary>
        /// 是否已登录
        /// </summary>
        bool IsLogin { get; set; }

        /// <summary>
        /// 登录地址
        /// </summary>
        string LoginIP { get; set; }
    }
}
