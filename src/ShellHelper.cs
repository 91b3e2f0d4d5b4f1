/*
 * Static shell and reflection utilities: starting external programs, finding this library's
 * folder, loading assemblies and creating instances by name or type, deriving component type
 * names, reading the host name and address, and building image paths. The path helpers build on
 * GetAssemblyPath, whose result ends with a backslash, so callers append bare file names. The
 * image methods read ServiceManager.SystemService.SystemProperties, so that service must exist
 * before they run; a configured entry overrides the default file in the images folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using Wit.Services;

namespace Wit
{
    /// <summary>
    /// 一些辅助操作.
    /// </summary>
    public class ShellHelper
    {
        /// <summary>
        /// Win32 SetParent re-parents a window handle and returns the previous parent's handle, or
        /// zero on failure.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SetParent(IntPtr child, IntPtr parent);

        /// <summary>
        /// 启动进程.
        /// </summary>
        /// <param name="file">文件名</param>
        public static void Run(string file)
        {
            // Start failures (missing file, no associated program) are written to the console and
            // passed on to the caller.
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = file;
                Process currentProcess = new Process();
                currentProcess.StartInfo = psi;
                currentProcess.Start();
                // Disposing releases only this Process object's handle; the started program keeps
                // running.
                currentProcess.Dispose();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }
        /// <summary>
        /// 启动进程
        /// </summary>
        /// <param name="file">文件名</param>
        /// <returns></returns>
        public static int RunWaitForExit(string file)
        {
            // A result of -1 means the start or wait failed. Errors are written to the console and
            // swallowed, unlike Run, which rethrows. A result of 0 only reports that the program
            // ran to exit, not its exit code.
            int result = -1;
            try
            {
                Process currentProcess = new Process();
                currentProcess.StartInfo.FileName = file;
                currentProcess.Start();

                // Blocks the calling thread with no timeout until the program exits, so a UI
                // thread stops responding meanwhile.
                currentProcess.WaitForExit();
                currentProcess.Dispose();
                result = 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 获取路径.
        /// </summary>
        /// <returns></returns>
        public static string GetAssemblyPath()
        {
            return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath) + "\\";
        }

        /// <summary>
        /// 创建Assembly.
        /// </summary>
        /// <param name="assemblyName">Assembly的名称</param>
        /// <returns></returns>
        public static Assembly CreateAssembly(string assemblyName)
        {
            // A null or empty name is rejected before loading. LoadFrom itself throws when the
            // file cannot be found or loaded.
            if (null == assemblyName || assemblyName.Length == 0)
                throw new Exception("不能创建空的程序集!");

            Assembly assembly = null;

            assembly = Assembly.LoadFrom(assemblyName);
            if (null == assembly)
                throw new Exception("没发现'" + assemblyName + "'!");

            return assembly;
        }

        /// <summary>
        /// 以指定名打开程序集
        /// </summary>
        /// <param name="assembly">程序集</param>
        /// <param name="className">程序集的名称</param>
        /// <returns>EcsApp.Assembly[i].Assembly</returns>
        public static object CreateInstance(Assembly assembly, string className)
        {
            // className must be the full type name including its namespace.
            // Assembly.CreateInstance returns null when no such type exists, and the check below
            // turns that into an exception.
            object obj = assembly.CreateInstance(className);

            if (obj == null)
                throw new Exception("不能创建'" + className + "'!");

            return obj;
        }

        public static object CreateInstance(string assemblyName, string className)
        {
            try
            {
                // The name is resolved against this library's folder, so "X.dll" becomes
                // C:\App\X.dll. Any failure is rethrown with the original as the inner exception.
                assemblyName = GetAssemblyPath()+ assemblyName;
                Assembly a = CreateAssembly(assemblyName);

                return CreateInstance(a, className);
            }
            catch (Exception ex)
            {
                throw new Exception("不能创建实例:" + assemblyName + ", " + className, ex);
            }
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T CreateInstance<T>()
        {
            try
            {
                // Requires a public parameterless constructor. An exception thrown inside that
                // constructor arrives wrapped as the inner exception.
                return Activator.CreateInstance<T>();
            }
            catch (Exception ex)
            {
                throw new Exception("不能创建实例:" + typeof(T).ToString(), ex);
            }
        }
        public static object CreateInstance(Type type, object[] para)
        {
            // Calls the constructor of type whose parameters match para, public or not.
            // DeclaredOnly limits the search to constructors declared on type itself.
            return type.InvokeMember(null, BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, null, para);
        }

        public static string GetComponentType(IComponent component)
        {
            // Uses the runtime class name, so a subclass reports its own name.
            return component.GetType().Name;
        }

        /// <summary>
        /// 根据实现类的类型获得对应的组件类型名
        /// </summary>
        /// <param name="componentType"></param>
        /// <returns></returns>
        public static string GetComponentType(Type componentType)
        {
            // Classes keep their name. Any other type loses a leading I, so interface IUser gives
            // "User", matching ComponentType.User, while a struct named Item would give "tem".
            if(componentType.IsClass)
                return componentType.Name;
            else if (componentType.Name.StartsWith("I"))
                return componentType.Name.Substring(1);
            else
                return componentType.Name;
        }

        public static string GetMachineIP()
        {
            string result = string.Empty;
            // Addresses are checked in the order DNS returns them. The loop stops at the first one
            // with a dot after its first character, typically IPv4. If none matches, the last
            // address is returned, and an empty list gives an empty string.
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in host.AddressList)
            {
                result = ip.ToString();
                if (result.IndexOf(".") > 0)
                {
                    break;
                }
                
            }
            return result;
        }

        /// <summary>
        /// 获取DNS解析的主机名
        /// </summary>
        /// <returns></returns>
        public static string GetMachineName()
        {
            return Dns.GetHostName();
        }

        public static string GetSysIcon()
        {
            // A SysIcon entry holds a file name relative to the images folder; without it,
            // login.ico is used. The three methods below follow the same pattern with their own
            // keys and default files.
            if (ServiceManager.SystemService.SystemProperties.ContainsKey("SysIcon"))
            {
                return GetAssemblyPath() + "images\\" + ServiceManager.SystemService.SystemProperties["SysIcon"];
            }
            else
            {
                return GetAssemblyPath() + "images\\login.ico";
            }



        }

        public static string GetSysLogOutIcon()
        {
            if (ServiceManager.SystemService.SystemProperties.ContainsKey("SysLogOutIcon"))
            {
                return GetAssemblyPath() + "images\\" + ServiceManager.SystemService.SystemProperties["SysLogOutIcon"];
            }
            else
            {
                return GetAssemblyPath() + "images\\logout.ico";
            }
        }
        public static string GetSysLeaveIcon()
        {
            if (ServiceManager.SystemService.SystemProperties.ContainsKey("SysLeaveIcon"))
            {
                return GetAssemblyPath() + "images\\" + ServiceManager.SystemService.SystemProperties["SysLeaveIcon"];
            }
            else
            {
                return GetAssemblyPath() + "images\\leave.ico";
            }
 
           
        }
        public static string GetSysLoginBgImage()
        {

            // The key read here is SysLoginImage, and the default file is login.jpg.
            if (ServiceManager.SystemService.SystemProperties.ContainsKey("SysLoginImage"))
            {
                return GetAssemblyPath() + "images\\" +ServiceManager.SystemService.SystemProperties["SysLoginImage"];
            }
            else
            {
                return GetAssemblyPath() + "images\\login.jpg";
            }
           


        }
    }


}
