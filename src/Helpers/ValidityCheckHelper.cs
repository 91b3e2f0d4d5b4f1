using System;
using System.Windows.Forms;

namespace Wit.Helpers
{
    public class ValidityCheckHelper
    {
        public static void StringValidity(ref string value, int length)
        {
            // Null, empty and whitespace-only input are all rejected before trimming.
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(value.Trim()))
            {
                throw new Exception("输入字符串无效或仅包含空格");
            }
            //去除字符串两边的空格
            value = value.Trim();
            
            //字符串长度检测
            if (value.Length > length)
            {
                throw new Exception("输入字符串超过限定长度");
            }
            
        }
        public static bool IsInt(object  value)
        {
           
            // A value that converts to 0 is reported as not an integer, so a genuine zero also
            // returns false.
            if (ConvertHelper.GetInt(value) == 0) 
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
