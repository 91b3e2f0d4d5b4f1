// Stand-in for Entity Framework's System.Data.Objects API (System.Data.Entity as the .NET Framework
// ships it), which cannot run under Mono: an in-memory object context that keeps the saved objects
// of each entity set itself, with only the members Module.dll and its entity classes call.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Metadata.Edm;
using System.Data.Objects.DataClasses;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace System.Data.Objects
{
    /// <summary>
    /// 对象上下文：按实体集保存对象，跟踪添加、删除和修改，SaveChanges 时写入
    /// </summary>
    public class ObjectContext : IDisposable
    {
        private readonly Dictionary<string, List<object>> sets = new Dictionary<string, List<object>>();
        private readonly ObjectStateManager objectStateManager = new ObjectStateManager();

        /// <summary>
        /// The saved objects live in the context. As SQL Server attaches a database file, an
        /// AttachDbFilename in the connection string names a file of saved objects the context
        /// starts with: under its root one element per entity set, with the entity's Type, holding
        /// one Row element per object whose attributes are its scalar properties. A reference
        /// (navigation) property takes the key of a row in the set of the referenced type.
        /// </summary>
        public ObjectContext(string connectionString)
        {
            Match file = Regex.Match(connectionString ?? "", @"AttachDbFilename\s*=\s*([^;""]+)", RegexOptions.IgnoreCase);
            if (!file.Success)
                return;
            List<Action> references = new List<Action>();
            foreach (XElement set in XDocument.Load(file.Groups[1].Value.Trim()).Root.Elements())
            {
                Type type = Type.GetType(set.Attribute("Type").Value, true);
                foreach (XElement row in set.Elements("Row"))
                {
                    object entity = Activator.CreateInstance(type);
                    foreach (XAttribute value in row.Attributes())
                    {
                        PropertyInfo property = type.GetProperty(value.Name.LocalName);
                        if (property.IsDefined(typeof(EdmRelationshipNavigationPropertyAttribute), true))
                            references.Add(() => property.SetValue(entity, Find(property.PropertyType, value.Value), null));
                        else
                            property.SetValue(entity, Convert.ChangeType(value.Value, property.PropertyType, CultureInfo.InvariantCulture), null);
                    }
                    AddObject(set.Name.LocalName, entity);
                }
            }
            references.ForEach(reference => reference());
            SaveChanges(true);
        }

        /// <summary>
        /// 起始文件中类型为 type、键为 key 的对象
        /// </summary>
        private object Find(Type type, string key)
        {
            return objectStateManager.Entries.Select(e => e.Entity).First(o => type.IsInstanceOfType(o)
                && ObjectStateEntry.Properties(o.GetType(), true).All(k => Convert.ToString(k.GetValue(o, null), CultureInfo.InvariantCulture) == key));
        }

        public ObjectStateManager ObjectStateManager
        {
            get { return objectStateManager; }
        }

        /// <summary>
        /// queryString is an entity set name (bare, in [brackets] or container-qualified), or the
        /// Entity SQL ComponentManager.Get builds: "select value E from E where E.Key=@id" or
        /// "... where E.Key= 12.5 ".
        /// </summary>
        public ObjectQuery<T> CreateQuery<T>(string queryString, params ObjectParameter[] parameters)
        {
            Match m = Regex.Match(queryString, @"^\s*select\s+value\s+\S+\s+from\s+(\S+)\s+where\s+\S+\.(\w+)\s*=\s*(?:@(\w+)|([-+]?[0-9.]+))\s*$", RegexOptions.IgnoreCase);
            // Query text that does not match the one pattern is taken whole as a set name, and Set
            // creates an empty set for an unknown name, so such text yields no rows. Entity
            // Framework instead parses full Entity SQL and rejects text it cannot parse.
            IEnumerable<T> items = Set(m.Success ? m.Groups[1].Value : queryString).OfType<T>();
            if (m.Success)
            {
                PropertyInfo key = typeof(T).GetProperty(m.Groups[2].Value);
                if (m.Groups[3].Success)
                {
                    object value = parameters.First(p => p.Name == m.Groups[3].Value).Value;
                    items = items.Where(o => Equals(key.GetValue(o, null), value));
                }
                else
                {
                    decimal number = decimal.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture);
                    items = items.Where(o => Convert.ToDecimal(key.GetValue(o, null), CultureInfo.InvariantCulture) == number);
                }
            }
            return new ObjectQuery<T>(items);
        }

        public void AddObject(string entitySetName, object entity)
        {
            objectStateManager.Track(entity, EntityKey.SetName(entitySetName), EntityState.Added);
        }

        public void DeleteObject(object entity)
        {
            ObjectStateEntry entry;
            if (!objectStateManager.TryGetObjectStateEntry(entity, out entry))
                throw new InvalidOperationException("The object cannot be deleted because it was not found in the ObjectStateManager.");
            // 未保存的新对象直接撤销
            if (entry.State == EntityState.Added)
                objectStateManager.Detach(entry);
            else
                entry.State = EntityState.Deleted;
        }

        public void Attach(IEntityWithKey entity)
        {
            if (entity.EntityKey == null)
                throw new InvalidOperationException("An object with a null EntityKey value cannot be attached to an object context.");
            // No check is made for an entry that already has the same key, which Entity Framework
            // rejects when attaching.
            objectStateManager.Track(entity, entity.EntityKey.EntitySetName, EntityState.Unchanged);
        }

        /// <summary>
        /// 写入待保存的添加、删除和修改，返回写入的对象数。先全部检查：添加的键不得已存在，
        /// 删除和修改的对象须已保存，否则什么也不写入。
        /// </summary>
        public int SaveChanges(bool acceptChangesDuringSave)
        {
            List<ObjectStateEntry> pending = objectStateManager.Entries.Where(e => e.State != EntityState.Unchanged).ToList();
            foreach (ObjectStateEntry entry in pending)
            {
                // Failures throw InvalidOperationException here. Entity Framework raises
                // UpdateException instead, or OptimisticConcurrencyException when no row is
                // affected.
                if ((entry.State == EntityState.Added) == (Row(entry) >= 0))
                    throw new InvalidOperationException(entry.State == EntityState.Added
                        ? "An object with the same key already exists in entity set '" + entry.SetName + "'."
                        : "Store update, insert, or delete statement affected an unexpected number of rows (0).");
            }
            foreach (ObjectStateEntry entry in pending)
            {
                List<object> set = Set(entry.SetName);
                int row = Row(entry);
                if (entry.State == EntityState.Added)
                {
                    set.Add(entry.Entity);
                    IEntityWithKey entity = entry.Entity as IEntityWithKey;
                    if (entity != null)
                        entity.EntityKey = new EntityKey(entry.SetName, ObjectStateEntry.Properties(entity.GetType(), true)
                            .Select(p => new EntityKeyMember(p.Name, p.GetValue(entity, null))));
                }
                else if (entry.State == EntityState.Deleted)
                {
                    set.RemoveAt(row);
                }
                else
                {
                    // 键属性找到了这一行，不再写入
                    foreach (string name in entry.ModifiedProperties.Except(ObjectStateEntry.Properties(entry.Entity.GetType(), true).Select(p => p.Name)).ToList())
                    {
                        PropertyInfo property = entry.Entity.GetType().GetProperty(name);
                        property.SetValue(set[row], property.GetValue(entry.Entity, null), null);
                    }
                }
                if (acceptChangesDuringSave)
                {
                    if (entry.State == EntityState.Deleted)
                        objectStateManager.Detach(entry);
                    else
                        entry.State = EntityState.Unchanged;
                    entry.ModifiedProperties.Clear();
                }
            }
            return pending.Count;
        }

        /// <summary>
        /// Drops the saved objects and the entries; the entities keep their tracker, as they do
        /// with Entity Framework, until it is set to null.
        /// </summary>
        public void Dispose()
        {
            sets.Clear();
            objectStateManager.Entries.Clear();
        }

        private List<object> Set(string name)
        {
            name = EntityKey.SetName(name);
            List<object> set;
            if (!sets.TryGetValue(name, out set))
                sets[name] = set = new List<object>();
            return set;
        }

        /// <summary>
        /// 已保存的同一对象的位置：同一个实例，或键属性的值都相同；-1 为没有
        /// </summary>
        private int Row(ObjectStateEntry entry)
        {
            PropertyInfo[] keys = ObjectStateEntry.Properties(entry.Entity.GetType(), true).ToArray();
            return Set(entry.SetName).FindIndex(o => o == entry.Entity ||
                keys.Length > 0 && keys.All(k => Equals(k.GetValue(o, null), k.GetValue(entry.Entity, null))));
        }
    }

    /// <summary>
    /// 上下文跟踪的对象
    /// </summary>
    public class ObjectStateManager
    {
        internal readonly List<ObjectStateEntry> Entries = new List<ObjectStateEntry>();

        public bool TryGetObjectStateEntry(object entity, out ObjectStateEntry entry)
        {
            entry = Entries.FirstOrDefault(e => e.Entity == entity);
            return entry != null;
        }

        public ObjectStateEntry GetObjectStateEntry(EntityKey key)
        {
            // The stub's EntityKey defines no equality, so a key matches only if it is the same
            // instance. Entity Framework compares keys by set and values, so there a separately
            // built key with equal values is found.
            ObjectStateEntry entry = Entries.FirstOrDefault(e => key != null && e.Entity is IEntityWithKey && ((IEntityWithKey)e.Entity).EntityKey == key);
            if (entry == null)
                throw new InvalidOperationException("The ObjectStateManager does not contain an ObjectStateEntry for this EntityKey.");
            return entry;
        }

        internal void Track(object entity, string setName, EntityState state)
        {
            ObjectStateEntry entry = new ObjectStateEntry(entity, setName, state);
            IEntityWithChangeTracker tracked = entity as IEntityWithChangeTracker;
            if (tracked != null)
                tracked.SetChangeTracker(entry);
            Entries.Add(entry);
        }

        internal void Detach(ObjectStateEntry entry)
        {
            Entries.Remove(entry);
            entry.State = EntityState.Detached;
            IEntityWithChangeTracker tracked = entry.Entity as IEntityWithChangeTracker;
            if (tracked != null)
                tracked.SetChangeTracker(null);
        }
    }

    /// <summary>
    /// 一个被跟踪的对象：所在实体集、状态和修改过的属性
    /// </summary>
    public class ObjectStateEntry : IEntityChangeTracker
    {
        internal readonly object Entity;
        internal readonly string SetName;
        internal EntityState State;
        internal readonly HashSet<string> ModifiedProperties = new HashSet<string>();

        internal ObjectStateEntry(object entity, string setName, EntityState state)
        {
            Entity = entity;
            SetName = setName;
            State = state;
        }

        /// <summary>
        /// 每个标量属性一个字段
        /// </summary>
        public CurrentValueRecord CurrentValues
        {
            get { return new CurrentValueRecord(new DataRecordInfo(Properties(Entity.GetType(), false).Select(p => new FieldMetadata(new EdmMember(p.Name))))); }
        }

        public void SetModifiedProperty(string propertyName)
        {
            if (!Properties(Entity.GetType(), false).Any(p => p.Name == propertyName))
                throw new ArgumentException("'" + propertyName + "' is not a scalar property of " + Entity.GetType().Name + ".");
            ModifiedProperties.Add(propertyName);
            if (State == EntityState.Unchanged)
                State = EntityState.Modified;
        }

        EntityState IEntityChangeTracker.EntityState
        {
            get { return State; }
        }

        void IEntityChangeTracker.EntityMemberChanging(string entityMemberName)
        {
            if (State != EntityState.Added && Properties(Entity.GetType(), true).Any(p => p.Name == entityMemberName))
                throw new InvalidOperationException("The property '" + entityMemberName + "' is part of the object's key information and cannot be modified.");
        }

        void IEntityChangeTracker.EntityMemberChanged(string entityMemberName)
        {
            SetModifiedProperty(entityMemberName);
        }

        /// <summary>
        /// 带 EdmScalarProperty 的属性（keys 为真时只取键属性）
        /// </summary>
        internal static IEnumerable<PropertyInfo> Properties(Type type, bool keys)
        {
            return type.GetProperties().Where(p => p.GetCustomAttributes(typeof(EdmScalarPropertyAttribute), true)
                .Cast<EdmScalarPropertyAttribute>().Any(a => !keys || a.EntityKeyProperty));
        }
    }

    /// <summary>
    /// 对象的当前值，这里只给出记录的字段信息
    /// </summary>
    public class CurrentValueRecord
    {
        internal CurrentValueRecord(DataRecordInfo dataRecordInfo)
        {
            DataRecordInfo = dataRecordInfo;
        }

        public DataRecordInfo DataRecordInfo { get; private set; }
    }

    /// <summary>
    /// 一个实体集上的查询，枚举时读取上下文中已保存的对象
    /// </summary>
    public class ObjectQuery<T> : IQueryable<T>
    {
        private readonly IQueryable<T> query;

        internal ObjectQuery(IEnumerable<T> items)
        {
            // Further LINQ operators run in memory through LINQ to Objects instead of being
            // translated to store queries. As a result, expressions that LINQ to Entities would
            // reject can succeed here.
            query = items.AsQueryable();
        }

        public Type ElementType
        {
            get { return typeof(T); }
        }

        public Expression Expression
        {
            get { return query.Expression; }
        }

        public IQueryProvider Provider
        {
            get { return query.Provider; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return query.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public sealed class ObjectParameter
    {
        public ObjectParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }

    public static class CompiledQuery
    {
        public static Func<TArg0, TArg1, TArg2, TResult> Compile<TArg0, TArg1, TArg2, TResult>(Expression<Func<TArg0, TArg1, TArg2, TResult>> query)
            where TArg0 : ObjectContext
        {
            // The stub only compiles the expression to a delegate, so each call runs it as LINQ
            // over the in-memory queries. Entity Framework instead translates the query once and
            // reuses that translation.
            return query.Compile();
        }
    }
}
