/*
 * Holds two flat string dictionaries of settings, system and custom, which are read from and
 * written back to one XML file. LoadDocument fills both dictionaries the first time either
 * property is read. Setting DocumentPath reloads them at once from the new file. Save rebuilds the
 * whole file from the dictionaries, so they must already be loaded.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Wit.Services
{
    public class SystemService : AbstractService
    {
        private Dictionary<string, string> sysParaList;
        private Dictionary<string, string> userParaList;
        private string documentPath = ""; 
        public SystemService()
            : base()
        {
        }
        public string DocumentPath
        {
            get
            {
                // With no explicit path, the file is AppSettings.xml appended to
                // ServiceManager.DocumentPath.
                if (String.IsNullOrEmpty(documentPath))
                    documentPath = ServiceManager.DocumentPath + "AppSettings.xml";
                return documentPath;
            }
            set
            {
                documentPath = value;
                LoadDocument();
            }
        }
        public Dictionary<string, string> SystemProperties
        {
            get
            {
                if (sysParaList == null)
                    LoadDocument();
                return this.sysParaList;
            }
        }
        public string GetSystemProperty(string key)
        {
            // A missing key gives an empty string rather than throwing.
            if (SystemProperties.ContainsKey(key))
                return SystemProperties[key];
            else
                return "";
        }
        public Dictionary<string, string> UserProperties
        {
            get
            {
                if (userParaList == null)
                    LoadDocument();
                return this.userParaList;
            }
        }
        public string GetUserProperty(string key)
        {
            if (UserProperties.ContainsKey(key))
                return UserProperties[key];
            else
                return "";
        }
        

        /// <summary>
        /// Expects the root to have System and Custom children, each holding one element per
        /// setting. For example, &lt;System&gt;&lt;Lang&gt;CN&lt;/Lang&gt;&lt;/System&gt; yields
        /// key "Lang" with value "CN". A repeated element name makes Add throw, and a file lacking
        /// either section fails to load.
        /// </summary>
        protected void LoadDocument()
        {
            sysParaList = new Dictionary<string, string>();
            userParaList = new Dictionary<string, string>();
            XDocument document = XDocument.Load(DocumentPath);
            XElement sysNodes = document.Root.Element("System");
            foreach (XElement node in sysNodes.Elements())
            {
                sysParaList.Add(node.Name.LocalName, node.Value);
            }
            XElement userNodes = document.Root.Element("Custom");
            foreach (XElement node in userNodes.Elements())
            {
                userParaList.Add(node.Name.LocalName, node.Value);
            }
        }
        public void Save()
        {
            // Elements are written in dictionary order under a Settings root, System before
            // Custom, and overwrite the file at DocumentPath.
            XDocument document = new XDocument();
            XElement root = new XElement("Settings");
            XElement sysNodes = new XElement("System");
            foreach (string key in sysParaList.Keys)
            {
                sysNodes.Add(new XElement(key, sysParaList[key]));
            }
            XElement userNodes = new XElement("Custom");
            foreach (string key in userParaList.Keys)
            {
                userNodes.Add(new XElement(key, userParaList[key]));
            }
            root.Add(sysNodes);
            root.Add(userNodes);
            document.Add(root);
            document.Save(DocumentPath);
        }
        public override void UnloadService()
        {
            // Clearing leaves both dictionaries non-null, so reads after unloading return empty
            // settings rather than triggering a reload.
            if (sysParaList != null)
                sysParaList.Clear();
            if (userParaList != null)
                userParaList.Clear();
            base.UnloadService();
        }
    }
}
