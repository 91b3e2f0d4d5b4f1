/*
 * Reads component type definitions from an XML settings file and uses their assembly and class
 * names to create components, their managers and property forms. Each Component element becomes a
 * dictionary keyed by its ID attribute, and the Get methods look that dictionary up. GetManager
 * caches the managers it creates, per type. Loading is lazy: the first access to either map, or a
 * change of DocumentPath, reads the whole file. Each reload empties the manager cache.
 */
using System.Collections.Generic;

using System.Xml.Linq;
namespace Wit.Services
{
    /// <summary>
    /// 组件服务
    /// </summary>
	public class ComponentService : AbstractService 
	{
        /// <summary>
        /// Maps a component type ID to its settings. These are every attribute of the Component
        /// element, plus MAssembly/MClass, PAssembly/PClass, SAssembly/SClass and PUrl taken from
        /// its child elements.
        /// </summary>
        protected Dictionary<string, Dictionary<string, string>> componentProperties = null;
        /// <summary>
        /// Holds the managers already created, keyed by component type, and is shared by the
        /// generic and non-generic GetManager.
        /// </summary>
        protected Dictionary<string, IComponentManager> managerList = null;

        private string documentPath = string.Empty;

        public ComponentService()
		{
		}

        public string DocumentPath {
            get {
                // Falls back to ServiceManager.DocumentPath with the file name appended by plain
                // concatenation, so that base path needs its own trailing separator. An empty or
                // null path set through the setter also ends up at this default.
                if (string.IsNullOrEmpty(documentPath)) documentPath = ServiceManager.DocumentPath + "EnvSettings.xml";
                return documentPath;
            }
            set {
                documentPath = value;
                // Setting the path reloads at once, so a bad path throws from the setter.
                LoadComponents();
            }
        }

        private Dictionary<string, Dictionary<string, string>> Components {
            get {
                if (componentProperties == null) LoadComponents();
                return componentProperties;
            }
        }

        private Dictionary<string, IComponentManager> ManagerList {
            get {
                if (managerList == null) LoadComponents();
                return managerList;
            }
        }

        /// <summary>
        /// 装载组件
        /// </summary>
        protected virtual void LoadComponents() {
            // The maps are set only after the whole file is read, so a failed load is tried again.
            componentProperties = null;
            managerList = null;
            Dictionary<string, Dictionary<string, string>> loaded = new Dictionary<string, Dictionary<string, string>>();
            XDocument doc = XDocument.Load(DocumentPath);
            // The element name is matched exactly as written. If the root has no such child,
            // components is null and the loop throws.
            XElement components = doc.Root.Element("Compontents");
            Dictionary<string, string> dic;
            foreach (XElement component in components.Elements("Component")) {
                dic = new Dictionary<string, string>();
                foreach (XAttribute att in component.Attributes()) {
                    // XML forbids duplicate attributes, but an attribute named MAssembly, PClass
                    // or another key added below makes the matching Add throw ArgumentException.
                    dic.Add(att.Name.LocalName, att.Value);
                }
                // A missing ID attribute throws NullReferenceException and a repeated ID throws
                // ArgumentException, and either one aborts the whole load.
                loaded.Add(component.Attribute("ID").Value, dic);
                XElement manager = component.Element("ManagerModule");
                if (manager != null) {
                    // Each child element must carry both attributes, because a missing one throws
                    // NullReferenceException.
                    dic.Add("MAssembly", manager.Attribute("Assembly").Value);
                    dic.Add("MClass", manager.Attribute("Class").Value);
                }
                XElement propertyForm = component.Element("PropertyForm");
                if (propertyForm != null) {
                    dic.Add("PAssembly", propertyForm.Attribute("Assembly").Value);
                    dic.Add("PClass", propertyForm.Attribute("Class").Value);
                }
                XElement selectForm = component.Element("SelectForm");
                if (selectForm != null) {
                    dic.Add("SAssembly", selectForm.Attribute("Assembly").Value);
                    dic.Add("SClass", selectForm.Attribute("Class").Value);
                }
                XElement weblink = component.Element("WebPropertyForm");
                if (weblink != null) {
                    dic.Add("PUrl", weblink.Attribute("Address").Value);
                }
            }
            componentProperties = loaded;
            // Managers created under the previous settings are dropped.
            managerList = new Dictionary<string, IComponentManager>();
        }

        /// <summary>
        /// 获得新的组件实例
        /// </summary>
        /// <param name="componentType">组件类型</param>
        /// <returns>组件实例</returns>
        public virtual IComponent GetComponent(string componentType) {
            // An unknown type, or a missing Assembly or Class attribute, throws
            // KeyNotFoundException. The empty check below only catches attributes that are present
            // with empty values.
            string assembly = Components[componentType]["Assembly"];
            string className = Components[componentType]["Class"];
            if (string.IsNullOrEmpty(assembly) || string.IsNullOrEmpty(className))
                return null;
            // Returns null when the created object is not an IComponent.
            return ShellHelper.CreateInstance(assembly, className) as IComponent;
        }

        /// <summary>
        /// 获得一个新的组件实例
        /// </summary>
        /// <typeparam name="T">范型</typeparam>
        /// <returns>组件实例</returns>
        public virtual T GetComponent<T>() where T : class,IComponent {
            string componentType = ShellHelper.GetComponentType(typeof(T));
            string assembly = Components[componentType]["Assembly"];
            string className = Components[componentType]["Class"];
            // When no class is configured, the type's manager builds the component, where the
            // string overload would return null.
            if (string.IsNullOrEmpty(assembly) || string.IsNullOrEmpty(className)) 
                return this.GetManager<T>().Create();

            // Goes through the string overload, so the result is null if the created instance is
            // not a T.
            return GetComponent(componentType) as T;
        }

        /// <summary>
        /// 获得组件管理器
        /// </summary>
        /// <typeparam name="T">组件范型</typeparam>
        /// <returns>组件管理器</returns>
        public virtual IComponentManager<T> GetManager<T>() where T : class,IComponent {           
            return this.GetManager<T>(ShellHelper.GetComponentType(typeof(T)));
        }

        /// <summary>
        /// 获得组件管理器
        /// </summary>
        /// <typeparam name="T">组件范型</typeparam>
        /// <param name="componentType">组件类型</param>
        /// <returns>组件管理器</returns>
        public virtual IComponentManager<T> GetManager<T>(string componentType) where T : class,IComponent {
            IComponentManager<T> manager = null;
            if (ManagerList.ContainsKey(componentType)) {
                // A manager cached for this type under a different T casts to null here and stays
                // in the cache.
                manager = ManagerList[componentType] as IComponentManager<T>;
            } else {
                // A type without a ManagerModule element has no MAssembly key and throws
                // KeyNotFoundException.
                manager = ShellHelper.CreateInstance(Components[componentType]["MAssembly"],
                    Components[componentType]["MClass"]) as IComponentManager<T>;
                
                // Only non-null results are cached, so a failed creation is tried again on the
                // next call.
                if (manager != null) ManagerList[componentType] = manager;
            }
            return manager;
        }

        /// <summary>
        /// 获得组件管理器
        /// </summary>
        /// <param name="componentType">组件类型</param>
        /// <returns>组件管理器</returns>
        public virtual IComponentManager GetManager(string componentType) {
            IComponentManager manager = null;
            if (ManagerList.ContainsKey(componentType)) {
                // Returned uncast, so this also returns managers first created through the generic
                // overload.
                manager = ManagerList[componentType];
            } else {
                manager = ShellHelper.CreateInstance(Components[componentType]["MAssembly"],
                    Components[componentType]["MClass"]) as IComponentManager;

                if (manager != null) ManagerList[componentType] = manager;
            }
            return manager;
        }

        /// <summary>
        /// 获得图标
        /// </summary>
        /// <param name="component">组件</param>
        /// <returns>图标</returns>
        public virtual string GetImage(IComponent component) {
            return GetImage(ShellHelper.GetComponentType(component));
        }

        /// <summary>
        /// 获得图标
        /// </summary>
        /// <param name="componentType">组件类型</param>
        /// <returns>图标</returns>
        public virtual string GetImage(string componentType) {
            // Image and Name are raw attributes of the Component element. If one is absent, the
            // lookup throws rather than returning null.
            return Components[componentType]["Image"];
        }

        /// <summary>
        /// 获得名称
        /// </summary>
        /// <param name="component">组件</param>
        /// <returns>名称</returns>
        public virtual string GetName(IComponent component) {
            return GetName(ShellHelper.GetComponentType(component));
        }

        /// <summary>
        /// 获得名称
        /// </summary>
        /// <param name="componentType">组件类型</param>
        /// <returns>名称</returns>
        public virtual string GetName(string componentType) {
            return Components[componentType]["Name"];
        }

        /// <summary>
        /// 创建属性窗口
        /// </summary>
        /// <param name="component">组件</param>
        /// <returns>属性窗口</returns>
        public virtual Wit.Window.Controls.ComponentForm GetPropertyForm(IComponent component) {
            return GetPropertyForm(ShellHelper.GetComponentType(component));
        }

        /// <summary>
        /// 创建属性窗口
        /// </summary>
        /// <param name="componentType">组件类型</param>
        /// <returns>属性窗口</returns>
        public virtual Wit.Window.Controls.ComponentForm GetPropertyForm(string componentType) {
            // Creates a new form on every call, with nothing cached. It needs a PropertyForm
            // element for the type, or the lookup throws.
            return ShellHelper.CreateInstance(Components[componentType]["PAssembly"],
                Components[componentType]["PClass"]) as Wit.Window.Controls.ComponentForm;
        }

        /// <summary>
        /// 获得属性地址
        /// </summary>
        /// <param name="component">组件</param>
        /// <returns>属性地址</returns>
        public virtual string GetPropertyUrl(IComponent component) {
            return GetPropertyUrl(ShellHelper.GetComponentType(component));
        }

        /// <summary>
        /// 获得属性地址
        /// </summary>
        /// <param name="componentType">组件类型</param>
        /// <returns>属性地址</returns>
        public virtual string GetPropertyUrl(string componentType) {
            // Holds the Address attribute of the WebPropertyForm element. Types without that
            // element throw KeyNotFoundException.
            return Components[componentType]["PUrl"];
        }

    }
}
