/*
 * Creates notification objects from an assembly name and a class name stored in the system
 * service's user properties, using either the default pair or a pair named by a key prefix. Any
 * exception during lookup or creation gives null, and so does a created object that is not an
 * INotify.
 */
using Wit.Services;

namespace Wit.Notify
{
    public static class INotifyFactory
    {
        /// <summary>
        /// Read once, when the static class is initialised.
        /// </summary>
        public static SystemService service = ServiceManager.SystemService;
        public static INotify CreateNotify()
        {
            try
            {
                string assemblyName = service.UserProperties["DefaultNotifyAssembly"];
                string classname = service.UserProperties["DefaultNotifyClass"];
                return ShellHelper.CreateInstance(assemblyName, classname) as INotify; 
            }
            catch {
                return null;
            }
        }
        public static INotify CreateNotify(string key)
        {
            try
            {
                // The key prefixes both property names: key "Mail" reads "MailNotifyAssembly" and
                // "MailNotifyClass".
                string assemblyName = service.UserProperties[key+"NotifyAssembly"];
                string classname = service.UserProperties[key + "NotifyClass"];
                return ShellHelper.CreateInstance(assemblyName, classname) as INotify;
            }
            catch {
                return null;
            }
        }
    }
}
