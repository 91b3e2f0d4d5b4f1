/*
 * Builds an ISafeCheck from an assembly name and a class name stored in the system service's
 * properties, optionally under a key prefix. Any failure is rethrown with a message prefix and the
 * original exception as inner exception. A created object that does not implement ISafeCheck
 * yields null rather than an error.
 */
using System;
using Wit.Services;

namespace Wit.SessionCheck
{
    /// <summary>
    /// 授权检测对象工厂。
    /// </summary>
    public static class ISafeCheckFactory
    {
        /// <summary>
        /// The service is captured once, when the class is first used.
        /// </summary>
        public static SystemService service = ServiceManager.SystemService;
        /// <summary>
        /// 创建授权检测对象
        /// </summary>
        public static ISafeCheck CreateChecker()
        {
            try
            {
                string assembly = service.SystemProperties["SafeAssembly"];
                string type = service.SystemProperties["SafeClass"];
                return ShellHelper.CreateInstance(assembly,type) as ISafeCheck;
            }
            catch (Exception ex)
            {
                throw new Exception("授权检测失败：" + ex.Message, ex);
            }
        }
        public static ISafeCheck CreateChecker(string key)
        {
            try
            {
                // Example: key "Web" reads WebSafeAssembly and WebSafeClass.
                string assembly = service.SystemProperties[key + "SafeAssembly"];
                string type = service.SystemProperties[key + "SafeClass"];
                return ShellHelper.CreateInstance(assembly,type) as ISafeCheck;
            }
            catch (Exception ex)
            {
                throw new Exception("授权检测失败：" + ex.Message, ex);
            }
        }
    }
}
