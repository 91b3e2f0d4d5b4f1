namespace Wit.SessionCheck
{
    /// <summary>
    /// 授权检测对象
    /// </summary>
    public interface ISafeCheck
    {
        /// <summary>
        /// 登录检查，不合法时抛出异常
        /// </summary>
        void LoginSafeCheck();

        /// <summary>
        /// 注销检查，不合法时抛出异常
        /// </summary>
        void LogoutSafeCheck();
    }
}
