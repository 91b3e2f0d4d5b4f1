namespace Wit.Log {
    /// <summary>
    /// 日志记录器
    /// </summary>
    public interface ILogger {
        /// <summary>
        /// 写日志
        /// </summary>
        void Writer();
    }
}
