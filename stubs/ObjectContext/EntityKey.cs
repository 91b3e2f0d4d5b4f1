// Stand-in for Entity Framework's System.Data.Objects API (System.Data.Entity as the .NET Framework
// ships it), which cannot run under Mono: the entity key and entity state types of System.Data.
using System.Collections.Generic;
using System.Linq;

namespace System.Data
{
    /// <summary>
    /// 对象在上下文中的状态
    /// </summary>
    public enum EntityState
    {
        Detached,
        Unchanged,
        Added,
        Deleted,
        Modified
    }

    /// <summary>
    /// 实体键：实体集名和键值
    /// </summary>
    public sealed class EntityKey
    {
        public EntityKey(string qualifiedEntitySetName, string keyName, object keyValue)
            : this(qualifiedEntitySetName, new[] { new EntityKeyMember(keyName, keyValue) })
        {
        }

        internal EntityKey(string qualifiedEntitySetName, IEnumerable<EntityKeyMember> keyValues)
        {
            EntitySetName = SetName(qualifiedEntitySetName);
            EntityKeyValues = keyValues.ToArray();
        }

        public string EntitySetName { get; private set; }

        public EntityKeyMember[] EntityKeyValues { get; private set; }

        /// <summary>
        /// "[Container].[Set]"、"Container.Set"、"[Set]" 都指实体集 Set
        /// </summary>
        internal static string SetName(string name)
        {
            return name.Substring(name.LastIndexOf('.') + 1).Trim('[', ']');
        }
    }

    /// <summary>
    /// 键名和键值
    /// </summary>
    public sealed class EntityKeyMember
    {
        internal EntityKeyMember(string keyName, object keyValue)
        {
            Key = keyName;
            Value = keyValue;
        }

        public string Key { get; private set; }

        public object Value { get; private set; }
    }
}
