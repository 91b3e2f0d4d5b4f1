/*
 * Builds ILogFacade instances from names kept in the system service's properties. One property
 * gives the assembly and another the class, and both are passed to ShellHelper.CreateInstance. The
 * parameterless overload reads the DefaultLog and DefaultLogFacade keys, while the keyed overload
 * prefixes both keys with the given string. An instance that is not an ILogFacade comes back as
 * null.
 */
using System;
using Wit.Services;
namespace Wit.Log
{
    public static class LogFactory
    {
        /// <summary>
        /// The service is captured once, when the class is first used.
        /// </summary>
        public static SystemService service = ServiceManager.SystemService;
        /*  
            备注：使用自定义的Logger类，可以根据项目的实际使用情况进行Logger使用选择确定。	
            如果需要在程序中灵活使用两种方式，可以添加新的方法CreateLogFacade()
        */
        /// <summary>
        /// 创建自定义Logger类,提供两种方法
        /// 1) 使用默认配置文件中默认的Logger设置
        /// </summary>
        /// <returns>ILogFacade</returns>
        public static ILogFacade CreateLogFacade()
        {
            try
            {
                String defaultLogger = service.SystemProperties["DefaultLog"];
                String defaultLogFacade = service.SystemProperties["DefaultLogFacade"];

                return ShellHelper.CreateInstance(defaultLogger, defaultLogFacade) as ILogFacade;
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// 创建自定义Logger类,提供两种方法
        /// 2) 使用指定的Logger类和执行类来实现程序的日志记录管理
        /// </summary>
        public static ILogFacade CreateLogFacade(String key)
        {
            try
            {
            	// The key is a prefix, so key "Audit" reads the properties "AuditDefaultLog" and
            	// "AuditDefaultLogFacade".
            	String defaultLogger = service.SystemProperties[key+"DefaultLog"];
                String defaultLogFacade = service.SystemProperties[key+"DefaultLogFacade"];
                return ShellHelper.CreateInstance(defaultLogger, defaultLogFacade) as ILogFacade;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
