// Stand-in for Entity Framework's System.Data.Objects API (System.Data.Entity as the .NET Framework
// ships it), which cannot run under Mono: the entity base class, its interfaces and attributes, and
// in-memory related ends (System.Data.Objects.DataClasses).
using System.Collections;
using System.Collections.Generic;

namespace System.Data.Objects.DataClasses
{
    public interface IEntityWithKey
    {
        EntityKey EntityKey { get; set; }
    }

    public interface IEntityWithChangeTracker
    {
        void SetChangeTracker(IEntityChangeTracker changeTracker);
    }

    /// <summary>
    /// 跟踪一个实体的上下文项，实体通过它报告属性修改
    /// </summary>
    public interface IEntityChangeTracker
    {
        void EntityMemberChanging(string entityMemberName);
        void EntityMemberChanged(string entityMemberName);
        EntityState EntityState { get; }
    }

    /// <summary>
    /// 实体基类：实体类在属性的 set 中调用 ReportPropertyChanging / ReportPropertyChanged
    /// </summary>
    public abstract class EntityObject : IEntityWithKey, IEntityWithChangeTracker
    {
        private IEntityChangeTracker changeTracker;

        public EntityKey EntityKey { get; set; }

        public EntityState EntityState
        {
            get { return changeTracker == null ? EntityState.Detached : changeTracker.EntityState; }
        }

        protected void ReportPropertyChanging(string property)
        {
            if (changeTracker != null)
                changeTracker.EntityMemberChanging(property);
        }

        protected void ReportPropertyChanged(string property)
        {
            if (changeTracker != null)
                changeTracker.EntityMemberChanged(property);
        }

        void IEntityWithChangeTracker.SetChangeTracker(IEntityChangeTracker changeTracker)
        {
            // 实体同时只能由一个上下文跟踪，交给另一个之前须先置空
            if (this.changeTracker != null && changeTracker != null && this.changeTracker != changeTracker)
                throw new InvalidOperationException("An entity object cannot be referenced by multiple instances of IEntityChangeTracker.");
            this.changeTracker = changeTracker;
        }
    }

    /// <summary>
    /// 标记实体的标量属性（EntityKeyProperty 为键）
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class EdmScalarPropertyAttribute : Attribute
    {
        public bool EntityKeyProperty { get; set; }
    }

    /// <summary>
    /// 标记实体的导航属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class EdmRelationshipNavigationPropertyAttribute : Attribute
    {
    }

    /// <summary>
    /// 关联端：内存中的关联端自己持有关联对象
    /// </summary>
    public abstract class RelatedEnd : IEnumerable
    {
        internal readonly List<object> Related = new List<object>();

        public bool IsLoaded { get; private set; }

        /// <summary>
        /// 关联对象就在关联端里，没有别处可读，装载只把它标为已装载
        /// </summary>
        public void Load()
        {
            IsLoaded = true;
        }

        public IEnumerator GetEnumerator()
        {
            return Related.GetEnumerator();
        }
    }

    public sealed class EntityCollection<TEntity> : RelatedEnd where TEntity : class
    {
        public void Add(TEntity entity)
        {
            Related.Add(entity);
        }
    }

    /// <summary>
    /// ComponentsExtension.Clone only names this type, to leave reference ends alone.
    /// </summary>
    public sealed class EntityReference<TEntity> : RelatedEnd where TEntity : class
    {
    }
}
