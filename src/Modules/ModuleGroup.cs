/*
 * Groups modules under a name, with an optional parent group. ID, Name and Description live in one
 * string dictionary that is also exposed as Properties, so setting a value through either route
 * changes the same entry.
 */
using System.Collections.Generic;

namespace Wit.Modules
{
    /// <summary>
    /// 模块组，一个或多个模块的组合
    /// </summary>
    public class ModuleGroup : AbstractComponent
    {
        protected ModuleGroup parent=null;
        protected Dictionary<string, string>  properties = new Dictionary<string, string>();
        protected List<Module> modules = new List<Module>();

        public Dictionary<string, string> Properties
        {
            get
            {
                return properties;
            }
        }

        public override string ID
        {
            get
            {
                // Reading ID, Name or Description before it has been set throws
                // KeyNotFoundException, because the dictionary indexer's getter is used.
                return properties["ID"];
            }
            set
            {
                properties["ID"] = value;
            }
        }

        /// <summary>
        /// Only the reference is stored; nothing adds this group to the parent's modules or keeps
        /// the two in step.
        /// </summary>
        public virtual ModuleGroup Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

        public virtual string Name
        {
            get
            {
                return properties["Name"];
            }
            set
            {
                properties["Name"] = value;
            }
        }

        public virtual string Description
        {
            get
            {
                return properties["Description"];
            }
            set
            {
                properties["Description"] = value;
            }
        }

        public virtual IList<Module> Modules
        {
            get
            {
                // The live list is handed out, so callers add and remove modules on it directly.
                return modules;
            }
        }

    }
}
