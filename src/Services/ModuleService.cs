/*
 * Loads module groups and modules from an XML file and caches them in two lists. The lists are
 * built on the first read of either property and rebuilt whenever DocumentPath is assigned. Each
 * group and module gets one Properties entry per XML attribute, and each module is linked to its
 * enclosing group.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Wit.Modules;

namespace Wit.Services
{
    /// <summary>
    /// 模块服务，从Modules.xml装载模块组和模块
    /// </summary>
    public class ModuleService : AbstractService
    {
        private List<ModuleGroup> moduleGroups = null;
        private List<Module> modules = null;
        private string documentPath = "";

        /// <summary>
        /// Defaults to Modules.xml under ServiceManager.DocumentPath. Setting a new path reloads.
        /// </summary>
        public string DocumentPath
        {
            get
            {
                // A null or empty path, including an assigned one, falls back to the file name
                // appended directly to ServiceManager.DocumentPath, with no separator added.
                if (String.IsNullOrEmpty(documentPath))
                    documentPath = ServiceManager.DocumentPath + "Modules.xml";
                return documentPath;
            }
            set
            {
                documentPath = value;
                LoadDocument();
            }
        }

        public IEnumerable<ModuleGroup> ModuleGroups
        {
            get
            {
                if (moduleGroups == null)
                    LoadDocument();
                return moduleGroups;
            }
        }

        public IEnumerable<Module> Modules
        {
            get
            {
                if (modules == null)
                    LoadDocument();
                return modules;
            }
        }

        /// <summary>
        /// Each ModuleGroup element holds Module elements; every attribute goes into Properties.
        /// </summary>
        protected void LoadDocument()
        {
            // Both lists are replaced before the file is read. If loading or parsing throws, the
            // properties keep the empty or partly filled lists and do not try to load again.
            moduleGroups = new List<ModuleGroup>();
            modules = new List<Module>();
            XDocument document = XDocument.Load(DocumentPath);
            // Only direct ModuleGroup children of the root and direct Module children of each
            // group are read; other elements are ignored.
            foreach (XElement groupNode in document.Root.Elements("ModuleGroup"))
            {
                ModuleGroup group = new ModuleGroup();
                foreach (XAttribute att in groupNode.Attributes())
                    group.Properties[att.Name.LocalName] = att.Value;
                moduleGroups.Add(group);
                foreach (XElement moduleNode in groupNode.Elements("Module"))
                {
                    Module module = new Module();
                    foreach (XAttribute att in moduleNode.Attributes())
                        module.Properties[att.Name.LocalName] = att.Value;
                    module.ModuleGroup = group;
                    modules.Add(module);
                }
            }
        }
    }
}
