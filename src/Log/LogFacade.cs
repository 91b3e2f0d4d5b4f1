namespace Wit.Log
{
    /// <summary>
    /// 日志入口，交给LogFactory创建的日志对象
    /// </summary>
    public static class LogFacade
    {
        /// <summary>
        /// 写系统日志
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="context">上下文</param>
        /// <param name="userid">用户ID</param>
        public static void WriteSystemLog(string message, string context, string userid)
        {
            LogFactory.CreateLogFacade().WriteSystemLog(message, userid, context);
        }
    }
}
