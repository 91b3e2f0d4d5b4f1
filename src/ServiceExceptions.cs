/*
 * Defines four exception types, raised for a missing login, an object that cannot be found, a
 * missing permission and a database failure. Each type has a parameterless constructor with a
 * fixed default message and a constructor that takes a custom message. None of them adds data to
 * Exception.
 */
using System;
namespace Wit
{
    /// <summary>
    /// 说明
    /// </summary>
	public class UnLoginedException : Exception
	{
        public UnLoginedException()
            : base("您没有登录！") {
        }

        /// <summary>
        /// The given text replaces the default message entirely and goes straight to Exception.
        /// </summary>
        public UnLoginedException(string message)
            : base(message) {
        }
	}

    /// <summary>
    /// 说明
    /// </summary>
    public class UnFindException : Exception {
        public UnFindException()
            : base("没有发现该对象！") {
        }

        public UnFindException(string message)
            : base(message) {
        }
    }

    /// <summary>
    /// 说明
    /// </summary>
    public class UnPermissionException : Exception {
        public UnPermissionException()
            : base("您没有该操作权限！") {
        }

        public UnPermissionException(string message)
            : base(message) {
        }
    }

    /// <summary>
    /// 说明
    /// </summary>
    public class DatabaseException : Exception{
        public DatabaseException()
            : base("数据库操作出现错误！"){
        }

        public DatabaseException(string message)
            : base(message) {
        }
    }
}
