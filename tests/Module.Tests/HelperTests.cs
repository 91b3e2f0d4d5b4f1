/*
 * Unit tests for the shared static helpers and a few small types. They cover creating instances
 * and assemblies by name along with their wrapped errors, deriving component type names, running
 * processes, and reading host details and icon paths. They also cover calling members by
 * reflection, list conversion, string validation, a class-name holder, an encoding-aware string
 * writer and privilege merging. Tests that change the process-wide SystemProperties dictionary
 * restore it in finally, so later tests see the defaults.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Wit.ACLs;
using Wit.Helpers;
using Wit.Services;
using Wit.XML;
using Xunit;

namespace Wit.Tests
{
    public class HelperTests
    {
        [Fact]
        public void ShellHelperCreatesInstances()
        {
            // Loads the type by its full name from the named assembly file.
            Assert.IsType<FactoryChecker>(ShellHelper.CreateInstance("Module.Tests.dll", "Wit.Tests.FactoryChecker"));
            // Arguments are passed to the matching constructor.
            Assert.Equal("业务", ((ClassTemplate)ShellHelper.CreateInstance(typeof(ClassTemplate), new object[] { "业务" })).Name);
            // The generic overload builds an instance whose Name falls back to its full type name.
            Assert.Equal("Wit.ClassTemplate", ShellHelper.CreateInstance<ClassTemplate>().Name);
        }

        [Fact]
        public void ShellHelperCreateInstanceErrors()
        {
            // A missing type in a loadable assembly is wrapped: the outer message has a fixed
            // prefix, and the inner one quotes the requested type name.
            Exception e = Assert.Throws<Exception>(() => ShellHelper.CreateInstance("Module.Tests.dll", "Wit.Tests.NoSuchClass"));
            Assert.StartsWith("不能创建实例:", e.Message);
            Assert.Equal("不能创建'Wit.Tests.NoSuchClass'!", e.InnerException.Message);
            // A missing assembly surfaces as a file-not-found inner exception under the same outer
            // type.
            Assert.IsAssignableFrom<System.IO.FileNotFoundException>(Assert.Throws<Exception>(() => ShellHelper.CreateInstance("NoSuch.dll", "X")).InnerException);
            Assert.Equal("不能创建空的程序集!", Assert.Throws<Exception>(() => ShellHelper.CreateAssembly("")).Message);
            // The generic overload reports failure with the prefix followed by the full type name.
            Assert.Equal("不能创建实例:Wit.ACLs.PrivilegeItem", Assert.Throws<Exception>(() => ShellHelper.CreateInstance<PrivilegeItem>()).Message);
        }

        [Fact]
        public void ShellHelperComponentTypeDropsInterfacePrefix()
        {
            Assert.Equal("SystemService", ShellHelper.GetComponentType(typeof(SystemService)));
            Assert.Equal("Service", ShellHelper.GetComponentType(typeof(IService)));
            Assert.Equal("ComponentForm", ShellHelper.GetComponentType(typeof(Wit.Window.Controls.ComponentForm)));
            Assert.Equal("ResPart", ShellHelper.GetComponentType(new ResPart()));
        }

        [Fact]
        public void ShellHelperRunsProcesses()
        {
            // A program that succeeds gives exit code 0, and one that cannot be started gives -1
            // instead of an exception.
            Assert.Equal(0, ShellHelper.RunWaitForExit("/bin/true"));
            Assert.Equal(-1, ShellHelper.RunWaitForExit("/no/such/program"));
        }

        [Fact]
        public void ShellHelperGivesMachineNameAndAddress()
        {
            Assert.Equal(Dns.GetHostName(), ShellHelper.GetMachineName());
            IPAddress ip;
            Assert.True(IPAddress.TryParse(ShellHelper.GetMachineIP(), out ip));
        }

        [Fact]
        public void ShellHelperIconPathsFollowSettings()
        {
            // The getters, their setting keys and their default file names are matched by index.
            Func<string>[] paths = { ShellHelper.GetSysIcon, ShellHelper.GetSysLogOutIcon, ShellHelper.GetSysLeaveIcon, ShellHelper.GetSysLoginBgImage };
            string[] keys = { "SysIcon", "SysLogOutIcon", "SysLeaveIcon", "SysLoginImage" };
            string[] files = { "login.ico", "logout.ico", "leave.ico", "login.jpg" };
            // Icon files live in an images folder beside the assembly, joined with a backslash.
            string images = ShellHelper.GetAssemblyPath() + "images\\";
            Dictionary<string, string> props = ServiceManager.SystemService.SystemProperties;
            for (int i = 0; i < 4; i++) Assert.Equal(images + files[i], paths[i]());
            // Each setting's value replaces the default file name, so a value equal to the key
            // gives images plus the key; finally removes the keys again.
            foreach (string key in keys) props[key] = key;
            try { for (int i = 0; i < 4; i++) Assert.Equal(images + keys[i], paths[i]()); }
            finally { foreach (string key in keys) props.Remove(key); }
        }

        [Fact]
        public void InvokeHelperCallsMethodsAndProperties()
        {
            ClassTemplate t = new ClassTemplate();
            // Members are found by name on the instance's type, and the object array supplies the
            // arguments.
            InvokeHelper.InvokeMethod(t, "SetClassName", new object[] { "a" });
            Assert.Equal("a", InvokeHelper.InvokeMethod(t, "GetClassName"));
            InvokeHelper.InvokeProperty(t, "Name", "b");
            Assert.Equal("b", InvokeHelper.InvokeProperty(t, "Name"));
            // The static call returns the method's result boxed, here the int 5 parsed from the
            // string.
            Assert.Equal(5, InvokeHelper.InvokeStaticMethod(typeof(ConvertHelper), "GetInt", new object[] { "5" }));
            string old = ServiceManager.DocumentPath;
            // Writing the current value back exercises the static setter without changing shared
            // state.
            InvokeHelper.InvokeStaticProperty(typeof(ServiceManager), "DocumentPath", old);
            Assert.Equal(old, InvokeHelper.InvokeStaticProperty(typeof(ServiceManager), "DocumentPath"));
            // The type argument closes the generic method before it is invoked, here ConvertAll
            // with string as the output type.
            List<string> texts = (List<string>)InvokeHelper.InvokeGenericMethod(new List<int> { 1, 2 }, "ConvertAll", typeof(string), new object[] { new Converter<int, string>(i => "n" + i) });
            Assert.Equal(new[] { "n1", "n2" }, texts);
            Assert.Equal(2, InvokeHelper.InvokeStaticGenericMethod(typeof(ListHelper), "ListCount", typeof(int), new object[] { new[] { 1, 2 } }));
        }

        [Fact]
        public void InvokeHelperFindsOnlyDeclaredAndSingleMembers()
        {
            // ToString is inherited rather than declared on the class, so the lookup fails with
            // MissingMethodException.
            Assert.Throws<MissingMethodException>(() => InvokeHelper.InvokeMethod(new ClassTemplate(), "ToString"));
            // ShellHelper declares several CreateInstance methods, so a lookup by name cannot
            // choose one.
            Assert.Throws<AmbiguousMatchException>(() => InvokeHelper.InvokeStaticGenericMethod(typeof(ShellHelper), "CreateInstance", typeof(ClassTemplate)));
            // An unknown generic method name surfaces as a NullReferenceException rather than a
            // missing-member error.
            Assert.Throws<NullReferenceException>(() => InvokeHelper.InvokeGenericMethod(new ClassTemplate(), "NoSuch", typeof(int)));
        }

        [Fact]
        public void ListHelperCountsAndConverts()
        {
            Assert.Equal(3, ListHelper.ListCount(new HashSet<int> { 1, 2, 3 }));
            // Items that are not of the target type become null instead of throwing; 1 is not a
            // string.
            Assert.Equal(new[] { "a", null }, ListHelper.ListConverter<object, string>(new List<object> { "a", 1 }));
        }

        [Fact]
        public void StringValidityTrimsAndChecksLength()
        {
            string value = "  abc  ";
            // The trimmed string is written back through ref, and a length equal to the limit of 3
            // is accepted.
            ValidityCheckHelper.StringValidity(ref value, 3);
            Assert.Equal("abc", value);
            foreach (string bad in new[] { null, "   " })
            {
                string v = bad;
                Assert.Equal("输入字符串无效或仅包含空格", Assert.Throws<Exception>(() => ValidityCheckHelper.StringValidity(ref v, 3)).Message);
            }
            string tooLong = "abcd";
            // Four characters exceed the limit of 3.
            Assert.Equal("输入字符串超过限定长度", Assert.Throws<Exception>(() => ValidityCheckHelper.StringValidity(ref tooLong, 3)).Message);
        }

        [Fact]
        public void ClassTemplateNameDefaultsToTypeAndRefusesEmpty()
        {
            ClassTemplate t = new ClassTemplate();
            // The stored class name stays empty until Name is read, which fills in the full type
            // name.
            Assert.Equal("", t.GetClassName());
            Assert.Equal("Wit.ClassTemplate", t.Name);
            Assert.Equal("Wit.ClassTemplate", t.GetClassName());
            Assert.Equal("传入的参数无效", Assert.Throws<Exception>(() => t.Name = "").Message);
            Assert.Equal("传入的参数无效", Assert.Throws<Exception>(() => t.SetClassName(null)).Message);
        }

        [Fact]
        public void StringWriterWithEncodingDeclaresItsEncoding()
        {
            StringBuilder sb = new StringBuilder();
            // The writer reports UTF-8 as its encoding, so XDocument writes utf-8 in the
            // declaration instead of the UTF-16 a plain StringWriter would give.
            using (StringWriterWithEncoding w = new StringWriterWithEncoding(sb, Encoding.UTF8))
                new XDocument(new XElement("a")).Save(w);
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", sb.ToString());
        }

        [Fact]
        public void PlusPrivilegeOrsSameOperationOnly()
        {
            PrivilegeItem item = new PrivilegeItem(OperationType.Edit, false);
            // A privilege for a different operation is ignored and one for the same operation is
            // OR-ed in, so a false grant never clears an earlier true.
            item.PlusPrivilege(new PrivilegeItem(OperationType.Read, true));
            Assert.False(item.GrantValue);
            item.PlusPrivilege(new PrivilegeItem(OperationType.Edit, true));
            Assert.True(item.GrantValue);
            item.PlusPrivilege(new PrivilegeItem(OperationType.Edit, false));
            Assert.True(item.GrantValue);
            // Null is not guarded and fails with NullReferenceException.
            Assert.Throws<NullReferenceException>(() => item.PlusPrivilege(null));
        }
    }
}
