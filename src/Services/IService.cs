namespace Wit.Services
{
    /// <summary>
    /// 系统服务
    /// </summary>
    public interface IService
    {
        /// <summary>
        /// 初始化服务
        /// </summary>
        void InitializeService();

        /// <summary>
        /// 卸载服务
        /// </summary>
        void UnloadService();
    }
}
