/*
 * Static input checks. StringValidity trims a string in place through ref and throws for null,
 * blank or over-long input. IsInt tests whether a value's text parses as an int, and IsBool defers
 * to ConvertHelper.GetBool.
 */
using System;
using System.Windows.Forms;

namespace Wit.Helpers
{
    public class ValidityCheckHelper
    {
        public static void StringValidity(ref string value, int length)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(value.Trim()))
            {
                throw new Exception("输入字符串无效或仅包含空格");
            }
            //去除字符串两边的空格
            value = value.Trim();
            
            //字符串长度检测
            if (value.Length > length)
            {
                // Length is checked after trimming, so with length 3 the input "  abc  " passes
                // and the caller's variable becomes "abc".
                throw new Exception("输入字符串超过限定长度");
            }
            
        }
        public static bool IsInt(object  value)
        {
           
            int result;
            // A null value short-circuits before ToString is called. "12" gives true, while "1.5"
            // and numbers outside the int range give false.
            if (value == null || !int.TryParse(value.ToString(), out result))
            {
                return false;
            }
            else    return true;
        }

        public static bool IsBool(object value)
        {
            if (ConvertHelper.GetBool(value))
            {
                return true;
            }
            else return false;
        }
    }
}
