/*
 * Marks every field of an entity as modified in its object context, so that the next save writes
 * all of its columns.
 */
using System.Linq;
using System.Data.Objects.DataClasses;

namespace Wit {
    /// <summary>
    /// EF 扩展
    /// </summary>
    public static class EFExtension {
        public static void SetAllModified<T>(this T entity, System.Data.Objects.ObjectContext context) where T : IEntityWithKey {
            // The context must already track the entity under its key, because GetObjectStateEntry
            // throws otherwise.
            var stateEntry = context.ObjectStateManager.GetObjectStateEntry(entity.EntityKey);
            var propNames = stateEntry.CurrentValues.DataRecordInfo.FieldMetadata.Select(pn => pn.FieldType.Name);
            foreach (var propName in propNames) {
                stateEntry.SetModifiedProperty(propName);
            }
        }
    }
}
