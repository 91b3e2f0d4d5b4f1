/*
 * Late-bound calls by name through reflection. The instance helpers use Type.InvokeMember on the
 * target's runtime type with DeclaredOnly, so they find public and non-public members declared on
 * that type itself. The static helpers add Static and pass a null target. The generic helpers look
 * up a public method by name, close it over one type argument, and invoke it. Each shorter
 * overload forwards null arguments.
 */
using System;
using System.Reflection;

namespace Wit
{
    public class InvokeHelper
    {
        /// <summary>
        /// 调用方法
        /// </summary>
        public static object InvokeMethod(object target, string method)
        {
            // Null arguments are treated as an empty list, so the method must take no parameters.
            return InvokeMethod(target, method, null);
        }

        public static object InvokeMethod(object target, string method, object[] para)
        {
            // DeclaredOnly excludes inherited members, so a method defined only on a base class
            // raises MissingMethodException. Among overloads, the default binder chooses by the
            // runtime types of para.
            return target.GetType()
                .InvokeMember(
                    method,
                    BindingFlags.DeclaredOnly | BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.Instance |
                    BindingFlags.InvokeMethod, null, target, para);
        }

        /// <summary>
        /// 调用属性的Get访问器
        /// </summary>
        public static object InvokeProperty(object target, string propertyName)
        {
            // No index arguments are passed, so only non-indexed properties can be read. A
            // value-typed result comes back boxed.
            return target.GetType()
                .InvokeMember(
                    propertyName,
                    BindingFlags.DeclaredOnly | BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.Instance
                    | BindingFlags.GetProperty, null, target, null);
        }

        public static object InvokeProperty(object target, string propertyName, object para)
        {
            // The single value becomes the one-element argument array the setter receives.
            return target.GetType().InvokeMember(
                    propertyName,
                    BindingFlags.DeclaredOnly | BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.Instance
                    | BindingFlags.SetProperty, null, target, new object[] { para });
        }
        #region 泛化方法
        public static object InvokeGenericMethod(object target, string method, Type genericType)
        {
            return InvokeGenericMethod(target, method, genericType, null);
        }
        public static object InvokeGenericMethod(object target, string method, Type genericType, object[] para)
        {
            // GetMethod(name) searches only public members, inherited ones included, unlike the
            // InvokeMember helpers. It throws AmbiguousMatchException when the name is overloaded,
            // and returns null when no method matches, which then fails on the next line.
            MethodInfo templateMethod = target.GetType().GetMethod(method);
            // Exactly one type argument is supplied, so the method must declare one generic
            // parameter. Example: Get<T> with typeof(string) becomes Get<string>.
            MethodInfo actualMethod = templateMethod.MakeGenericMethod(new Type[] { genericType });
            return actualMethod.Invoke(target, para);
        }
        #endregion
        #region 静态调用
        /// <summary>
        /// 调用类型的静态方法
        /// </summary>
        public static object InvokeStaticMethod(Type classType, string method)
        {
            return InvokeStaticMethod(classType, method, null);
        }

        public static object InvokeStaticMethod(Type classType, string method, object[] para)
        {
            // With a null target, only static members can actually run, even though Instance is
            // also in the flags.
            return classType
                .InvokeMember(
                    method,
                    BindingFlags.DeclaredOnly | BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.Instance |
                    BindingFlags.Static | BindingFlags.InvokeMethod, null, null, para);
        }

        /// <summary>
        /// 调用类型的属性的Get访问器
        /// </summary>
        public static object InvokeStaticProperty(Type classType, string propertyName)
        {
            // Reads a static property by name; DeclaredOnly again hides properties inherited from
            // base types.
            return classType.InvokeMember(
                    propertyName,
                    BindingFlags.DeclaredOnly | BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.Instance
                    | BindingFlags.Static | BindingFlags.GetProperty, null, null, null);
        }

        public static object InvokeStaticProperty(Type classType, string propertyName, object para)
        {
            // The value is passed as the single setter argument, with no target.
            return classType.InvokeMember(
                    propertyName,
                    BindingFlags.DeclaredOnly | BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.Instance
                    | BindingFlags.Static | BindingFlags.SetProperty, null, null, new object[] { para });
        }

        #endregion
        #region 泛化方法
        public static object InvokeStaticGenericMethod(Type classType, string method, Type genericType)
        {
            return InvokeStaticGenericMethod(classType, method, genericType, null);
        }
        public static object InvokeStaticGenericMethod(Type classType, string method, Type genericType, object[] para)
        {
            // The method is invoked with a null target, so it must be static.
            MethodInfo templateMethod = classType.GetMethod(method);
            MethodInfo actualMethod = templateMethod.MakeGenericMethod(new Type[] { genericType });
            return actualMethod.Invoke(null, para);
        }
        #endregion
    }
}
