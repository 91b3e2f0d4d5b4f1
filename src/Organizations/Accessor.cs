/*
 * Common base for the user, group and role entities in the Entity Framework object model. ID is
 * the entity key, and each scalar setter wraps the field write in ReportPropertyChanging and
 * ReportPropertyChanged so the object context tracks the change. Save and Delete pass this object
 * to the manager for its component type and then call Update. ToString shows the entity by name,
 * and CompareTo sorts it by ID.
 */
using System;
using System.Data.Objects.DataClasses;
using Wit.Services;

namespace Wit.Organizations
{
    /// <summary>
    /// 访问者实体（用户、组、角色）的基类
    /// </summary>
    public abstract class Accessor : EntityObject, IAccessor
    {
        public event ComponentOperationHandle Operation;

        private string id;
        private string name;
        private string description;

        [EdmScalarProperty(EntityKeyProperty = true)]
        public string ID
        {
            get { return id; }
            set
            {
                // Changing must be reported before the write and Changed after it, as a pair
                // around each assignment.
                ReportPropertyChanging("ID");
                id = value;
                ReportPropertyChanged("ID");
            }
        }

        [EdmScalarProperty]
        public string Name
        {
            get { return name; }
            set
            {
                ReportPropertyChanging("Name");
                name = value;
                ReportPropertyChanged("Name");
            }
        }

        [EdmScalarProperty]
        public string Description
        {
            get { return description; }
            set
            {
                ReportPropertyChanging("Description");
                description = value;
                ReportPropertyChanged("Description");
            }
        }

        /// <summary>
        /// 与AbstractComponent相同，通过组件类型的管理器删除
        /// </summary>
        public void Delete()
        {
            // The manager is chosen from this object's runtime component type, so each derived
            // entity goes to the manager for its own type.
            IComponentManager componentmanager = ServiceManager.ComponentService.GetManager(ShellHelper.GetComponentType(this));
            componentmanager.Delete(this);
            componentmanager.Update();
        }

        /// <summary>
        /// 与AbstractComponent相同，通过组件类型的管理器保存
        /// </summary>
        public void Save()
        {
            IComponentManager componentmanager = ServiceManager.ComponentService.GetManager(ShellHelper.GetComponentType(this));
            componentmanager.Save(this);
            componentmanager.Update();
        }

        public bool HasOperationGrant(OperationType operationType)
        {
            return true;
        }

        /// <summary>
        /// 树、列表和标题中显示名称
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        public int CompareTo(object obj)
        {
            IComponent component = obj as IComponent;
            // A non-component argument sorts after this one. Otherwise the IDs are compared with
            // culture-sensitive string.Compare, where a null ID sorts before any non-null ID.
            return component == null ? 1 : string.Compare(ID, component.ID);
        }
    }
}
