using System.Collections.Generic;
using Wit.Organizations;
namespace Wit.Notify {
    /// <summary>
    /// 错误状态
    /// </summary>
    public enum ErrorStuas {
        /// <summary>
        /// Result of every Notify overload. No (1) means no error. Values start at 1, so
        /// default(ErrorStuas), which is 0, matches no member.
        /// </summary>
        No = 1,
        InvokeError = 2,
        DefaultError = 3
    }

    /// <summary>
    /// 通知
    /// </summary>
    public interface INotify {
        /// <summary>
        /// 通知
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <param name="messageTitle">消息题目</param>
        /// <param name="messageBody">消息体</param>
        /// <returns></returns>
        ErrorStuas Notify(string userID, string messageTitle, string messageBody);

        /// <summary>
        /// 通知
        /// </summary>
        /// <param name="user">用户</param>
        /// <param name="messageEntity">消息实体</param>
        /// <returns></returns>
        ErrorStuas Notify(IUser user, IComponent messageEntity);

        /// <summary>
        /// 通知
        /// </summary>
        /// <param name="users">用户</param>
        /// <param name="messageTitle">消息题目</param>
        /// <param name="messageBody">消息体</param>
        /// <returns></returns>
        ErrorStuas Notify(List<string> users, string messageTitle, string messageBody);

        /// <summary>
        /// 通知
        /// </summary>
        /// <param name="users">用户</param>
        /// <param name="messageBody">消息体</param>
        /// <returns></returns>
        ErrorStuas Notify(List<IUser> users, IComponent messageBody);

        /// <summary>
        /// 通知
        /// </summary>
        /// <param name="role">角色</param>
        /// <param name="messageBody">消息体</param>
        /// <returns></returns>
        ErrorStuas Notify(IRole role, IComponent messageBody);

        /// <summary>
        /// 通知
        /// </summary>
        /// <param name="group">用户组</param>
        /// <param name="messageBody">消息体</param>
        /// <returns></returns>
        ErrorStuas Notify(IGroup group, IComponent messageBody);
    }
}
