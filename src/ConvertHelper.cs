/*
 * Lenient conversions that parse a value's ToString text and return a default instead of throwing.
 */
using System;

namespace Wit
{
    /// <summary>
    /// 类型转换的帮助类，转换不了时返回默认值而不抛出异常
    /// </summary>
    public class ConvertHelper
    {
        /// <summary>
        /// 转换为整数，不是整数时返回0
        /// </summary>
        public static int GetInt(object value)
        {
            int result;
            // For example, 3.5 prints as "3.5", which int.TryParse rejects, so 0 is returned.
            if (value != null && int.TryParse(value.ToString(), out result))
                return result;
            return 0;
        }

        /// <summary>
        /// 转换为布尔值，不是布尔值时返回false
        /// </summary>
        public static bool GetBool(object value)
        {
            bool result;
            // Only text that parses to true, such as "True" or "true", gives true; "1" fails to
            // parse and gives false.
            return value != null && bool.TryParse(value.ToString(), out result) && result;
        }
    }
}
