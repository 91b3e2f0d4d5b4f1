/*
 * Creates ADO.NET connections from a connection string and a provider name. A lazily built shared
 * instance takes its connection string from the system service's "Database" property, and callers
 * can also construct their own. GetConnection picks SQL Server, ODBC, or OLE DB for any other
 * name. It returns the connection without opening it.
 */
using System;
using Wit.Services;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Data.OleDb;

namespace Wit.Database
{
    /// <summary>
    /// 这个类是构建与数据库对话的传送带的程序
    /// </summary>
    public class DBManager
    {
        #region 字段
        private static DBManager manager;
        string connString;
        /// <summary>
        /// Unless changed, the type is DBType.OLEDB. GetConnection treats any name other than
        /// sqlserver or odbc as OLE DB.
        /// </summary>
        string dbType = DBType.OLEDB;
        #endregion
        #region 构造函数
        public DBManager() { }
        public DBManager(string connString)
        {
            ConnectionString = connString;
        }
        #endregion

        #region 属性
        public static DBManager Instance
        {
            get
            {
                // The system property is read only on this first access, so later changes to it do
                // not reach the shared instance.
                if (manager == null)
                    manager = new DBManager(ServiceManager.SystemService.GetSystemProperty("Database"));
                return manager;
            }
        }
        /// <summary>
        /// 获取及设置数据库连接字符串.
        /// </summary>
        public string ConnectionString
        {
            get { return connString; }
            set { connString = value; }
        }
        /// <summary>
        /// 获取及设置数据库连接类型。
        /// </summary>
        public string DatabaseType
        {
            get { return dbType; }
            set { dbType = value; }
        }
        #endregion

        #region 公开方法
        /// <summary>
        /// 根据数据库类型及数据库连接字符串建立数据库连接。
        /// <remarks>这里的数据库连接字符串是由应用程序设置的，而不是有数据库管理的。</remarks>
        /// </summary>
        /// <returns>数据库连接</returns>
        public System.Data.IDbConnection GetConnection()
        {
            if (string.IsNullOrEmpty(ConnectionString))
                throw new Exception("没有设置数据库连接字符串.");
            IDbConnection connection;
            // ToLower makes matching case-insensitive, so "SqlServer" selects SqlConnection. A
            // null DatabaseType throws here.
            switch (DatabaseType.ToLower())
            {
                case "sqlserver":
                    connection = new SqlConnection(ConnectionString);
                    break;
                case "odbc":
                    connection = new OdbcConnection(ConnectionString);
                    break;
                default:
                    connection = new OleDbConnection(ConnectionString);
                    break;
            }
            // The connection is returned unopened. The caller must open and dispose it.
            return connection;
        }
        #endregion

    }

}
