namespace Wit.Log {
    /// <summary>
    /// Each log kind has an entity overload and a string overload. The string parameters share one
    /// type, so argument order must be kept exactly.
    /// </summary>
    public interface ILogFacade {
        /// <summary>
        /// 写操作日志
        /// </summary>
        /// <param name="logEntity">操作日志实体</param>
        void WriteOperationLog(IOperationLog logEntity);

        /// <summary>
        /// 写操作日志
        /// </summary>
        /// <param name="operation">操作</param>
        /// <param name="objid">操作对象ID</param>
        /// <param name="obj">操作对象</param>
        /// <param name="userid">操作者ID</param>
        void WriteOperationLog(string operation, string objid, string obj, string userid);
        /// <summary>
        /// 写系统日志
        /// </summary>
        /// <param name="logEntity">系统日志实体</param>
        void WriteSystemLog(ISystemLog logEntity);

        /// <summary>
        /// 写系统日志
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="userid">用户ID</param>
        /// <param name="context">上下文</param>
        void WriteSystemLog(string message, string userid, string context);
    }
}
