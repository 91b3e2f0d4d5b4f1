/*
 * Reads an XML file to produce an Entity Framework connection string for each data model, plus a
 * plain ADO.NET connection string and the provider and database-type settings. The path defaults
 * to DataBaseConnect.xml under ServiceManager.DocumentPath; assigning DocumentPath reloads at
 * once, and ConnectString loads on demand. LoadDataConfig decrypts each stored connection string
 * by its ModleName, then fills the metadata template for every model with the model's own
 * connection string or the "All" one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Wit.Services
{
    public class DataConnectService:AbstractService
    {
        private string adoConnectString;

        private string dataProvider;

        private string providerName;

        private string dbType;
        private Dictionary<string, string> connstrings = null;
        readonly string METADATA = @"metadata=res://*/EntityName.csdl|res://*/EntityName.ssdl|res://*/EntityName.msl;provider=ProviderName;provider connection string=";

        string xmlpath = string.Empty;
        public DataConnectService() { }

        /// <summary>
        /// 获取链接文件路径
        /// </summary>
        public string DocumentPath
        {
            get { if (string.IsNullOrEmpty(xmlpath))
                    xmlpath = ServiceManager.DocumentPath+@"DataBaseConnect.xml";
                return xmlpath;
            }
            set
            {
                xmlpath = value;
                // Setting the path loads it immediately, so the file must exist and parse at the
                // time of assignment.
                LoadDataConfig();
            }
        }

        public Dictionary<string, string> ConnectString {
            get
            {
                // Loaded on first read, and again while a failed load left it empty; later file
                // changes need DocumentPath set again.
                if (connstrings == null || connstrings.Count == 0)
                    LoadDataConfig();
                return connstrings;
            }
        }

        public string ADOConnectString
        {
            get { return adoConnectString; }
            set { this.adoConnectString = value; }
        }

        public string DataProvider
        {
            get { return dataProvider; }
            set { this.dataProvider = value; }
        }

        public string ProviderName
        {
            get { return providerName; }
            set { this.providerName = value; }
        }

        public string DataBaseType
        {
            get { return dbType; }
            set { this.dbType = value; }
        }

      
        /// <summary>
        /// LoadDataConfig 
        /// </summary>
        protected virtual void LoadDataConfig()
        {
            // A new empty dictionary is assigned before the file is read, so an exception while
            // reading leaves it empty and the next ConnectString read tries again.
            connstrings = new Dictionary<string, string>();

            Dictionary<string, string> connPswd = new Dictionary<string, string>();


            XDocument xmlDoc =XDocument.Load(DocumentPath);
            //初始化连接字符串
            XElement conns = xmlDoc.Root.Element("ConnectionStrings");
          
                string modelName;string connStr;
                foreach (XElement db in conns.Elements())
                {
                    // The ModleName attribute is required; when two entries share a name, the
                    // first decrypted string wins.
                    modelName = db.Attribute("ModleName").Value;
                    connStr = db.Value;
                    connStr = Wit.Helpers.Cryption.Decrypt(connStr);
                    if (!connPswd.Keys.Contains(modelName))
                    {
                        connPswd.Add(modelName, connStr);
                    }
                }
            // An entry named "All" must exist, otherwise the indexer throws; it also serves as the
            // fallback for models without their own entry.
            ADOConnectString = connPswd["All"];

            //初始化数据库类型
            XElement models = xmlDoc.Root.Element("DataModles");
            XElement provider = xmlDoc.Root.Element("DataProvider");
            XElement providerNameNode = xmlDoc.Root.Element("ProviderName");
            XElement dbTypeNode = xmlDoc.Root.Element("DataBaseType");
            // The DataProvider, ProviderName and DataBaseType elements are required, since .Value
            // is read on each of them.
            DataProvider = provider.Value;
            ProviderName = providerNameNode.Value;
            DataBaseType = dbTypeNode.Value;
            string OldResult = METADATA;
            // When DataProvider is empty, the template is used unchanged.
            if (DataProvider != "")
            {
                OldResult = METADATA.Replace("ProviderName", DataProvider);
            }
            string NewResult;
            foreach (XElement e in models.Elements())
            {
                // Models are keyed by element name, and the first element with a given name wins.
                if (!connstrings.Keys.Contains(e.Name.LocalName))
                {
                    NewResult = OldResult.Replace("EntityName", e.Value);
                    if (connPswd.Keys.Contains(e.Name.LocalName))
                    {
                        // The provider connection string is wrapped in double quotes after the
                        // metadata prefix.
                        connstrings.Add(e.Name.LocalName, NewResult + "\"" + connPswd[e.Name.LocalName] + "\"");
                    }
                    else
                    {
                        connstrings.Add(e.Name.LocalName, NewResult + "\""
                    + connPswd["All"] + "\"");
                    }
                }
            }

        }
    }
}
