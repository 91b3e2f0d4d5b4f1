/*
 * Tests the platform's service layer against its shipped settings files and temporary XML files.
 * It covers the system settings service, the encrypted connection settings, the database
 * connection factory, image resources, the service registry, and the log, notify and authorization
 * factories that build objects named in settings. Several tests change the static ServiceManager
 * services, so they put back a document path or remove added settings in a finally block. The
 * small classes above the tests are the types the factories are pointed at by assembly file and
 * class name.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using Wit.Database;
using Wit.Helpers;
using Wit.Log;
using Wit.Notify;
using Wit.Organizations;
using Wit.Services;
using Wit.SessionCheck;
using Xunit;

namespace Wit.Tests
{
    // 测试自带的日志、通知、授权检测类，工厂按 Module.Tests.dll 和类名创建
    public class FactoryLog : ILogFacade
    {
        /// <summary>
        /// Holds the last system log passed through the string overload, joined as
        /// message|userid|context. It is static so a test can read it without holding the instance
        /// that the factory creates.
        /// </summary>
        public static string Last;
        public void WriteOperationLog(IOperationLog logEntity) { }
        public void WriteOperationLog(string operation, string objid, string obj, string userid) { }
        public void WriteSystemLog(ISystemLog logEntity) { }
        public void WriteSystemLog(string message, string userid, string context) { Last = message + "|" + userid + "|" + context; }
    }

    /// <summary>
    /// Every overload returns ErrorStuas.No and sends nothing; only the type matters to the factory
    /// test.
    /// </summary>
    public class FactoryNotify : INotify
    {
        public ErrorStuas Notify(string userID, string messageTitle, string messageBody) { return ErrorStuas.No; }
        public ErrorStuas Notify(IUser user, IComponent messageEntity) { return ErrorStuas.No; }
        public ErrorStuas Notify(List<string> users, string messageTitle, string messageBody) { return ErrorStuas.No; }
        public ErrorStuas Notify(List<IUser> users, IComponent messageBody) { return ErrorStuas.No; }
        public ErrorStuas Notify(IRole role, IComponent messageBody) { return ErrorStuas.No; }
        public ErrorStuas Notify(IGroup group, IComponent messageBody) { return ErrorStuas.No; }
    }

    /// <summary>
    /// Both checks do nothing, so the factory test only sees whether this type gets created.
    /// </summary>
    public class FactoryChecker : ISafeCheck
    {
        public void LoginSafeCheck() { }
        public void LogoutSafeCheck() { }
    }

    /// <summary>
    /// Counts start and unload calls so a test can see how many times the registry drives each one.
    /// </summary>
    public class CountingService : AbstractService
    {
        public int Started, Unloaded;
        public override void InitializeService() { Started++; }
        public override void UnloadService() { Unloaded++; }
    }

    /// <summary>
    /// Its class name matches the Component ID written into the temporary environment file below.
    /// </summary>
    public class ResPart : AbstractComponent { }

    public class ServiceTests
    {
        /// <summary>
        /// The connection string that the shipped connection settings decrypt to; tests compare
        /// against it and encrypt it.
        /// </summary>
        const string Db = "Data Source=127.0.0.1;Initial Catalog=Wit;User ID=wit;Password=wit";

        /// <summary>
        /// A GUID name keeps parallel tests from sharing a file; each caller deletes the path in
        /// its own finally block.
        /// </summary>
        static string Temp(string text)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, text);
            return path;
        }

        // 临时加入设置项，结束时去掉
        static void WithSettings(Dictionary<string, string> props, Action run, params string[] pairs)
        {
            // pairs alternates key then value, so it must have an even length; an existing entry
            // under the same key is overwritten, and the finally removes every key even when run
            // throws.
            for (int i = 0; i < pairs.Length; i += 2) props[pairs[i]] = pairs[i + 1];
            try { run(); }
            finally { for (int i = 0; i < pairs.Length; i += 2) props.Remove(pairs[i]); }
        }

        [Fact]
        public void SystemServiceReadsSavesAndReloadsSettings()
        {
            // An unknown key gives an empty string rather than null or an exception, for both
            // system and user settings.
            Assert.Equal("Wit 业务平台 - ", ServiceManager.SystemService.GetSystemProperty("SystemTitle"));
            Assert.Equal("", ServiceManager.SystemService.GetSystemProperty("NoSuchKey"));
            Assert.Equal("", ServiceManager.SystemService.GetUserProperty("NoSuchKey"));
            string path = Temp("<Settings><System><A>1</A></System><Custom><B>2</B></Custom></Settings>");
            try
            {
                // Assigning DocumentPath loads the file: System children go to SystemProperties
                // and Custom children go to UserProperties.
                SystemService s = new SystemService { DocumentPath = path };
                s.SystemProperties["A"] = "x";
                s.UserProperties["C"] = "3";
                // Save writes both dictionaries back to the file, and assigning the same path
                // again rereads it, so the next asserts prove that A was changed and C was added
                // under Custom.
                s.Save();
                s.DocumentPath = path;
                Assert.Equal("x", s.GetSystemProperty("A"));
                Assert.Equal("2", s.GetUserProperty("B"));
                Assert.Equal("3", s.GetUserProperty("C"));
                // Unloading empties both dictionaries;
                // ServiceManagerAddsFindsCachesAndRemovesServices depends on this.
                s.UnloadService();
                Assert.Empty(s.SystemProperties);
                Assert.Empty(s.UserProperties);
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void SystemServiceRefusesMissingFileAndMissingSection()
        {
            // A missing file throws an IOException subtype, while a file with no Custom section
            // fails with a NullReferenceException.
            Assert.ThrowsAny<IOException>(() => new SystemService { DocumentPath = "/no/such/AppSettings.xml" });
            string path = Temp("<Settings><System /></Settings>");
            try { Assert.Throws<NullReferenceException>(() => new SystemService { DocumentPath = path }); }
            finally { File.Delete(path); }
        }

        [Fact]
        public void DataConnectServiceDecryptsShippedConnections()
        {
            // The shared instance has already loaded the shipped file; the model name Wit becomes
            // the csdl, ssdl and msl resource names around the decrypted ADO string.
            DataConnectService d = ServiceManager.DataConnects;
            Assert.Equal("metadata=res://*/Wit.csdl|res://*/Wit.ssdl|res://*/Wit.msl;provider=System.Data.SqlClient;provider connection string=\"" + Db + "\"", d.ConnectString["Wit"]);
            Assert.Equal(Db, d.ADOConnectString);
            Assert.Equal("System.Data.SqlClient", d.DataProvider);
            Assert.Equal("System.Data.EntityClient", d.ProviderName);
            Assert.Equal("SqlServer", d.DataBaseType);
        }

        [Fact]
        public void DataConnectServiceUsesEachModelsOwnConnectionElseAll()
        {
            // Own has two entries and a model, Other has only a model, and All is the fallback;
            // every connection value is encrypted as the shipped file expects.
            string path = Temp("<C><ConnectionStrings>"
                + "<S ModleName='All'>" + Cryption.Encrypt("all") + "</S>"
                + "<S ModleName='Own'>" + Cryption.Encrypt("own") + "</S>"
                + "<S ModleName='Own'>" + Cryption.Encrypt("second") + "</S>"
                + "</ConnectionStrings><DataModles><Own>OwnModel</Own><Other>OtherModel</Other></DataModles>"
                + "<DataProvider></DataProvider><ProviderName>p</ProviderName><DataBaseType>ODBC</DataBaseType></C>");
            try
            {
                DataConnectService d = new DataConnectService { DocumentPath = path };
                // Own takes its own connection, and the first Own entry wins over the second.
                Assert.Equal("metadata=res://*/OwnModel.csdl|res://*/OwnModel.ssdl|res://*/OwnModel.msl;provider=ProviderName;provider connection string=\"own\"", d.ConnectString["Own"]);
                // Other has no entry of its own, so it gets the All connection.
                Assert.EndsWith("OtherModel.msl;provider=ProviderName;provider connection string=\"all\"", d.ConnectString["Other"]);
                Assert.Equal("all", d.ADOConnectString);
                // The rewritten file lacks the All entry and the other sections, and reloading it
                // throws KeyNotFoundException.
                File.WriteAllText(path, "<C><ConnectionStrings><S ModleName='Own'>" + Cryption.Encrypt("own") + "</S></ConnectionStrings></C>");
                Assert.Throws<KeyNotFoundException>(() => d.DocumentPath = path);
            }
            finally { File.Delete(path); }
            Assert.ThrowsAny<IOException>(() => new DataConnectService { DocumentPath = "/no/such/DataBaseConnect.xml" });
        }

        [Fact]
        public void CryptionRoundTripsAndRefusesBrokenText()
        {
            // Encrypted text is uppercase hex and round-trips exactly, including the empty string.
            string secret = Cryption.Encrypt(Db);
            Assert.Matches("^[0-9A-F]+$", secret);
            Assert.Equal(Db, Cryption.Decrypt(secret));
            Assert.Equal("", Cryption.Decrypt(Cryption.Encrypt("")));
            // A cipher text cut to its first 30 hex characters throws rather than returning
            // partial text.
            Assert.ThrowsAny<CryptographicException>(() => Cryption.Decrypt(secret.Substring(0, 30)));
        }

        [Fact]
        public void DBManagerGivesUnopenedConnectionByType()
        {
            Assert.Equal(Db, DBManager.Instance.ConnectionString);
            // DatabaseType accepts the DBType value or a string, and the string is matched
            // regardless of case.
            DBManager m = new DBManager(Db) { DatabaseType = DBType.SqlServer };
            SqlConnection sql = Assert.IsType<SqlConnection>(m.GetConnection());
            // GetConnection only builds the connection, so it comes back closed.
            Assert.Equal(System.Data.ConnectionState.Closed, sql.State);
            m.DatabaseType = "SQLSERVER";
            Assert.IsType<SqlConnection>(m.GetConnection());
            m.DatabaseType = "odbc";
            Assert.Equal(Db, Assert.IsType<OdbcConnection>(m.GetConnection()).ConnectionString);
            // An empty connection string throws a plain Exception whose message reports the
            // missing connection string.
            Assert.Equal("没有设置数据库连接字符串.", Assert.Throws<Exception>(() => new DBManager("") { DatabaseType = "odbc" }.GetConnection()).Message);
        }

        [Fact]
        public void ResourceServiceGivesImagesIndexesAndDefault()
        {
            // DefaultImage is returned for any unknown name, which is why nothing.gif comes back
            // as a JPEG.
            ResourceService r = new ResourceService { DefaultImage = "login.jpg" };
            Assert.Equal(ImageFormat.Gif, r.GetImage("module.gif").RawFormat);
            Assert.Equal(ImageFormat.Jpeg, r.GetImage("nothing.gif").RawFormat);
            // Indexes follow the list order, with module.gif at 0 and about.gif at 1, and names
            // are matched regardless of case.
            Assert.Equal(0, r.GetImageIndex("module.gif"));
            Assert.Equal(1, r.GetImageIndex("about.gif"));
            Assert.Equal(0, r.GetImageIndex("MODULE.GIF"));
            // Unloading clears ImageList, and afterwards about.gif yields 0 instead of 1.
            r.UnloadService();
            Assert.Empty(r.ImageList.Images);
            Assert.Equal(0, r.GetImageIndex("about.gif"));
        }

        [Fact]
        public void ResourceServiceGivesComponentImageFromComponentService()
        {
            ComponentService cs = ServiceManager.ComponentService;
            string old = cs.DocumentPath;
            // The Image attribute is mixed case, yet the expected path is lowercase, so image
            // names are lowercased on lookup.
            string path = Temp("<Env><Compontents><Component ID='ResPart' Name='部件' Image='Module.gif' /></Compontents></Env>");
            try
            {
                cs.DocumentPath = path;
                ResourceService r = new ResourceService();
                // A component instance is looked up by its class name, and a string is taken as
                // the component ID.
                Assert.NotNull(r.GetComponentImage(new ResPart()));
                Assert.Equal(0, r.GetComponentImageIndex(new ResPart()));
                Assert.Equal(r.ImagesPath + "module.gif", r.GetComponentImagePath("ResPart"));
                // An ID that is missing from the component file throws KeyNotFoundException.
                Assert.Throws<KeyNotFoundException>(() => r.GetComponentImage("NoPart"));
                // On a fresh service, resolving the path first still gives index 0, whatever the
                // order of calls.
                r = new ResourceService();
                r.GetComponentImagePath("ResPart");
                Assert.Equal(0, r.GetComponentImageIndex(new ResPart()));
            }
            finally
            {
                File.Delete(path);
                // Setting DocumentPath loads the file, so the old path is restored only when that
                // file still exists.
                if (File.Exists(old)) cs.DocumentPath = old;
            }
        }

        [Fact]
        public void ResourceServiceByFileReadsResourcesWithDefaults()
        {
            ResourceServiceByFile r = new ResourceServiceByFile();
            // InitializeService must run before lookups, and it sets the language flag to CN.
            r.InitializeService();
            Assert.Equal("CN", r.LanguageFlag);
            Image image = r.GetImage("Default", "DefaultImage");
            Assert.NotNull(image);
            // A missing image falls back to the default image of the same size, and a missing icon
            // is still non-null. A missing string gives null and a missing stream gives
            // Stream.Null.
            Assert.Equal(image.Size, r.GetImage("Default", "NoSuchImage").Size);
            Assert.NotNull(r.GetIcon("Default", "NoSuchIcon"));
            Assert.Null(r.GetString("Default", "NoSuchString"));
            Assert.Same(Stream.Null, r.GetSteam("Default", "NoSuchStream"));
            // An unknown resource file is served by the Default.CN manager, stored under the
            // requested name.
            Assert.NotNull(r.GetImage("NoSuchFile", "x"));
            Assert.Equal("Default.CN", r.ManagerList["NoSuchFile"].BaseName);
            // An empty language flag is not kept; the flag reads CN again.
            r.LanguageFlag = "";
            Assert.Equal("CN", r.LanguageFlag);
        }

        [Fact]
        public void ServiceManagerAddsFindsCachesAndRemovesServices()
        {
            CountingService c = new CountingService();
            // InitializeServices starts the added service once, and afterwards GetService finds it
            // by its exact type.
            ServiceManager.AddServices(new IService[] { c });
            try
            {
                ServiceManager.InitializeServices();
                Assert.Equal(1, c.Started);
                Assert.Same(c, ServiceManager.GetService(typeof(CountingService)));
                Assert.Same(ServiceManager.SystemService, ServiceManager.GetService(typeof(SystemService)));
                // Asking for a base class or an interface returns ModuleService, while an
                // unrelated type gives null.
                Assert.Same(ServiceManager.ModuleService, ServiceManager.GetService(typeof(AbstractService)));
                Assert.Same(ServiceManager.ModuleService, ServiceManager.GetService(typeof(IService)));
                Assert.Null(ServiceManager.GetService(typeof(string)));
                // ClearServices unloads each service, and RemoveService unloads c again, which
                // makes the count 2.
                ServiceManager.ClearServices();
                Assert.Equal(1, c.Unloaded);
            }
            finally
            {
                ServiceManager.RemoveService(c);
                // Clearing emptied the system settings, so assigning the path again reloads them
                // for the other tests.
                ServiceManager.SystemService.DocumentPath = ServiceManager.SystemService.DocumentPath;
            }
            Assert.Equal(2, c.Unloaded);
            Assert.Null(ServiceManager.GetService(typeof(CountingService)));
        }

        [Fact]
        public void LogFactoryCreatesFacadeFromSettings()
        {
            // The no-argument factory reads DefaultLog and DefaultLogFacade, and a named facade
            // prefixes those keys with its name, as Audit does.
            WithSettings(ServiceManager.SystemService.SystemProperties, () =>
            {
                Assert.IsType<FactoryLog>(LogFactory.CreateLogFacade());
                LogFacade.WriteSystemLog("message", "context", "user");
                // Context was passed before user, yet Last expects user before context, so the
                // static facade forwards its arguments in a different order.
                Assert.Equal("message|user|context", FactoryLog.Last);
                Assert.IsType<FactoryLog>(LogFactory.CreateLogFacade("Audit"));
                // Other names a real class that the factory does not return as a log facade, so it
                // gives null.
                Assert.Null(LogFactory.CreateLogFacade("Other"));
            }, "DefaultLog", "Module.Tests.dll", "DefaultLogFacade", "Wit.Tests.FactoryLog",
               "AuditDefaultLog", "Module.Tests.dll", "AuditDefaultLogFacade", "Wit.Tests.FactoryLog",
               "OtherDefaultLog", "Module.dll", "OtherDefaultLogFacade", "Wit.ClassTemplate");
            // Once the keys are removed, a lookup by name throws KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => LogFactory.CreateLogFacade("Missing"));
        }

        [Fact]
        public void NotifyFactoryCreatesNotifierOrNull()
        {
            // Notifiers are read from UserProperties under name + NotifyAssembly and name +
            // NotifyClass, with Default when no name is given.
            WithSettings(ServiceManager.SystemService.UserProperties, () =>
            {
                Assert.IsType<FactoryNotify>(INotifyFactory.CreateNotify());
                Assert.IsType<FactoryNotify>(INotifyFactory.CreateNotify("Mail"));
                // A class that cannot be found gives null, and so do unset keys, unlike the log
                // factory.
                Assert.Null(INotifyFactory.CreateNotify("Wrong"));
            }, "DefaultNotifyAssembly", "Module.Tests.dll", "DefaultNotifyClass", "Wit.Tests.FactoryNotify",
               "MailNotifyAssembly", "Module.Tests.dll", "MailNotifyClass", "Wit.Tests.FactoryNotify",
               "WrongNotifyAssembly", "Module.Tests.dll", "WrongNotifyClass", "Wit.Tests.NoSuchNotify");
            Assert.Null(INotifyFactory.CreateNotify());
        }

        [Fact]
        public void SafeCheckFactoryRefusesWhenUnsetAndCreatesTheNamedChecker()
        {
            // With SafeAssembly and SafeClass unset, creation throws an Exception whose message
            // starts with the authorization-failure prefix.
            Assert.StartsWith("授权检测失败：", Assert.Throws<Exception>(() => ISafeCheckFactory.CreateChecker()).Message);
            WithSettings(ServiceManager.SystemService.SystemProperties, () =>
            {
                Assert.IsType<FactoryChecker>(ISafeCheckFactory.CreateChecker());
                Assert.IsType<FactoryChecker>(ISafeCheckFactory.CreateChecker("Test"));
            }, "SafeAssembly", "Module.Tests.dll", "SafeClass", "Wit.Tests.FactoryChecker",
               "TestSafeAssembly", "Module.Tests.dll", "TestSafeClass", "Wit.Tests.FactoryChecker");
        }
    }
}
