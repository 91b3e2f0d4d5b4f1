/*
 * Holds the application's services in one static list. The static constructor builds that list in
 * a fixed order, creates the shared PurviewManager, and each built-in service is exposed through a
 * typed property. GetService finds a service by type by scanning the list in order and caching the
 * first match. RemoveService clears that cache so a removed service is not handed out again.
 * InitializeServices and ClearServices call each listed service in list order.
 */
using System;
using System.Collections.Generic;
using Wit.Purview;

namespace Wit.Services
{
    /// <summary>
    /// 系统服务管理类。用于管理模块的服务
    /// </summary>
    public class ServiceManager
    {
        /// <summary>
        /// Static field initializers run before this body, so serviceList already exists when
        /// AddRange runs; the order here decides which service GetService returns when several
        /// match a type.
        /// </summary>
        static ServiceManager()
        {
            moduleService = new ModuleService();
            componentService = new ComponentService();
            resourceService = new ResourceService();
            systemService = new SystemService();
            resourceServiceByFile = new ResourceServiceByFile();
            toolService = new WinToolService();
            dataService = new DataConnectService();

            serviceList.AddRange(new IService[] { moduleService, componentService, resourceService, systemService, resourceServiceByFile, toolService, dataService });
            purviewManager = new PurviewManager();
        }
        private static List<IService> serviceList = new List<IService>();
        /// <summary>
        /// Maps a requested type to the service found for it; only successful lookups are stored.
        /// </summary>
        private static Dictionary<Type, IService> serviceHashtable = new Dictionary<Type, IService>();
        #region memberManager
        private static ComponentService componentService;
        private static ModuleService moduleService;
        private static ResourceService resourceService;
        private static SystemService systemService;
        private static string documentPath;
        private static ResourceServiceByFile resourceServiceByFile;
        private static WinToolService toolService;
        private static DataConnectService dataService;
        private static PurviewManager purviewManager;


        public static string DocumentPath
        {
            get
            {
                // Defaults to a Document folder beside the assembly when unset or set to an empty
                // string.
                if (String.IsNullOrEmpty(documentPath))
                    documentPath = ShellHelper.GetAssemblyPath() + "Document\\";
                return documentPath;
            }
            set { documentPath = value; }
        }

        public static ModuleService ModuleService
        {
            get
            {
                return moduleService;
            }
        }
        public static ComponentService ComponentService
        {
            get
            {
                return componentService;
            }
        }

        public static PurviewManager PurviewManager
        {
            get
            {
                return purviewManager;
            }
        }
        public static ResourceService ResourceService
        {
            get
            {
                return resourceService;
            }
        }
        public static SystemService SystemService
        {
            get
            {
                return systemService;
            }
        }
        public static ResourceServiceByFile FileResourceService
        {
            get
            {
                return resourceServiceByFile;
            }
        }
        public static WinToolService ToolService
        {
            get
            {
                return toolService;
            }
        }

        public static DataConnectService DataConnects
        {
            get
            {
                return dataService;
            }
        }
        #endregion

        #region Service

        /// <summary>
        /// 初始化系统服务
        /// </summary>
        public static void InitializeServices()
        {
            foreach (IService s in serviceList)
            {
                s.InitializeService();
            }
        }
        /// <summary>
        /// 卸载对象的服务
        /// </summary>
        /// <param name="service"></param>
        public static void RemoveService(IService service)
        {
            service.UnloadService();
            serviceList.Remove(service);
            // The whole cache is dropped, not just one entry, because one service can be cached
            // under several requested types.
            serviceHashtable.Clear();
        }
        /// <summary>
        /// 清空服务
        /// </summary>
        public static void ClearServices()
        {
            // Services are unloaded but stay in the list, so a later InitializeServices call
            // reaches them again.
            foreach (IService s in serviceList)
            {
                s.UnloadService();
            }
        }
        /// <summary>
        /// 添加服务
        /// </summary>
        /// <param name="service"></param>
        public static void AddService(IService service)
        {
            // The cache is left as is, so a type already resolved keeps returning the service
            // cached before this one was added.
            serviceList.Add(service);
        }
        /// <summary>
        /// 添加一批服务
        /// </summary>
        /// <param name="services"></param>
        public static void AddServices(IService[] services)
        {
            foreach (IService s in services)
                AddService(s);
        }

        /// <summary>
        /// Matches when type is one of the interfaces the service implements, or the service's own
        /// class or any base class below Object; typeof(object) itself therefore never matches.
        /// </summary>
        public static bool IsInstanceOfType(Type type, IService service)
        {
            Type stype = service.GetType();
            foreach (Type s in stype.GetInterfaces())
            {
                if (s == type)
                {
                    return true;
                }
            }
            // Example: for a ResourceService the walk compares ResourceService, then
            // AbstractService, and so on, stopping before Object.
            for (; stype != typeof(Object); stype = stype.BaseType)
            {
                if (type == stype)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 获得一个服务
        /// </summary>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        public static IService GetService(Type serviceType)
        {
            IService val;
            // A cached entry is reused. A miss rescans the list, and a type no service matches
            // returns null without being cached.
            if (serviceHashtable.TryGetValue(serviceType, out val) && val != null)
            {
                return val;
            }
            foreach (IService s in serviceList)
            {
                if (IsInstanceOfType(serviceType, s))
                {
                    serviceHashtable[serviceType]=s;
                    return s;
                }
            }
            return null;
        }
        #endregion
    }
}
