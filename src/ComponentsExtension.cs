/*
 * Extension methods for Entity Framework EntityObject instances. Clone builds a copy by reflection
 * and recurses into related collections, loading them if needed. A thread-static tracking list
 * lets a same-type reference point at a copy already made in the same call chain. SetAllModified
 * marks every field of an entity's state entry as modified in a given context.
 * SetEntityTrackingNull clears the entity's change tracker and ignores any exception.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Reflection;
using System.Data.Objects;
using System.Data;
using System.Data.Common;

namespace Wit
{
    public static class ComponentsExtension
    {
        #region page EntityFramework5.0 Function IEntityWithChangeTracker ...
        //EntityFramework5.0 Function
        ///<summary>
        ///在实体框架对象的引用对象没有被加载的情况下进行对象复制可能会导致异常；
        ///使用此方法先进性数据对象的拷贝可以解决此问题
        ///新对象对象跟原来对象是脱离实体框架的实体对象
        ///</summary>
        ///<param name="entityObject">需要拷贝数据的实体对象数据</param>
        public static EntityObject Clone(this EntityObject entityObject)
        {
            // 反射构造新的实体；
            object newEntity = Activator.CreateInstance(entityObject.GetType());

            // Each copy records its source key and new object, so a self-reference with the same
            // key can be pointed at this copy. The list is this thread's own and is emptied when the
            // outermost call ends.
            if (_tracking == null) _tracking = new List<SelfReferencesTracking>();
            // Only the call that found the list empty clears it at the end, so nested Clone calls
            // for child entities still see the entries of their ancestors.
            bool outermost = _tracking.Count == 0;
            // Registering before any property is copied lets a descendant whose same-type
            // reference points back at this entity find this copy.
            _tracking.Add(new SelfReferencesTracking()
            {
                EntitySetName = entityObject.EntityKey.EntitySetName,
                OriginalKeys = entityObject.EntityKey,
                NewEntityObject = (EntityObject)newEntity
            });

            // Every public instance property is visited, including EntityKey and EntityState,
            // which the filter below skips.
            PropertyInfo[] myObjectProperties = entityObject.GetType().GetProperties();
            foreach (PropertyInfo item in myObjectProperties)
            {
                try
                {
                    var myProperty = item;
                    // The value is read before the filters. Key members, EntityKey, EntityState
                    // and EntityReference<> properties are left unset in the copy, so an integer
                    // key such as Id = 5 stays 0.
                    object value = myProperty.GetValue(entityObject, null);
                    /*非Key*/
                    if (entityObject.EntityKey.EntityKeyValues.Where(p => p.Key == myProperty.Name).Count() == 0)
                    {
                        /*不是为EntityKey,EntityState,EntityReference<>的属性 */
                        if (myProperty.PropertyType != typeof(EntityKey) &&
                            myProperty.PropertyType != typeof(EntityState) &&
                            !(myProperty.PropertyType.IsGenericType && myProperty.PropertyType.GetGenericTypeDefinition() == typeof(EntityReference<>)))
                        {
                            // Properties without a navigation attribute, and null navigation
                            // values, are assigned directly; reference-typed values end up as the
                            // same object in both entities.
                            if (value == null || myProperty.GetCustomAttributes(typeof(EdmRelationshipNavigationPropertyAttribute), false).Count() != 1)
                            {
                                myProperty.SetValue(newEntity, myProperty.GetValue(entityObject, null), null);
                            }
                            else if (value.GetType() == entityObject.GetType())
                            {
                                // The navigation value has the source's own type, so the copy gets
                                // an already-made copy with the same set name and a matching key,
                                // or null. Example: entity Id=5 with Parent Id=3 gets the copy of
                                // 3 if 3 was cloned earlier in this call chain, else null.
                                var selfRefrencedEntityObject = (EntityObject)myProperty.GetValue(entityObject, null);
                                EntityObject newReferencedEntityObject = null;
                                foreach (SelfReferencesTracking calledEntityObj in _tracking
                                                                                    .Where(p => p.EntitySetName ==
                                                                                                    selfRefrencedEntityObject.EntityKey.EntitySetName))
                                {
                                    foreach (EntityKeyMember innerMyItemKey in selfRefrencedEntityObject.EntityKey.EntityKeyValues)
                                    {
                                        foreach (EntityKeyMember innerAlreadyCalledMyItemKey in calledEntityObj.OriginalKeys.EntityKeyValues)
                                        {
                                            if (newReferencedEntityObject == null)
                                            {
                                                // A match on any single key member name and value is
                                                // enough. Equals compares the boxed values, so two
                                                // boxed ints of 3 match.
                                                if (innerAlreadyCalledMyItemKey.Key == innerMyItemKey.Key && Equals(innerAlreadyCalledMyItemKey.Value, innerMyItemKey.Value))
                                                {
                                                    newReferencedEntityObject = calledEntityObj.NewEntityObject;
                                                }
                                            }
                                            else
                                            {
                                                // After a match, each remaining inner loop stops at
                                                // once, and the outer loops no longer change the
                                                // result.
                                                break;
                                            }
                                        }
                                    }
                                }
                                myProperty.SetValue(newEntity, newReferencedEntityObject, null);
                            }
                            else
                            {
                                // Any other navigation value is treated as a related collection.
                                // Non-generic values are left unset, and so are collections whose
                                // element type is the source type.
                                if (value.GetType().IsGenericType)
                                {
                                    if (!value.GetType().GetGenericArguments().First().FullName.Equals(entityObject.GetType().FullName))
                                    {
                                        var myRelatedEnd = (RelatedEnd)myProperty.GetValue(entityObject, null);
                                        // Load reads the missing related entities through the
                                        // source entity's context before they are copied.
                                        if (!myRelatedEnd.IsLoaded)
                                        {
                                            myRelatedEnd.Load();
                                        }
                                        // The element type comes from the property's declared type
                                        // argument, so an EntityCollection<Order> property gets a
                                        // new, empty EntityCollection<Order>.
                                        var enumerableType = typeof(EntityCollection<>).MakeGenericType(myProperty.PropertyType.GetGenericArguments()[0]);
                                        object newEntityCollection = Activator.CreateInstance(enumerableType);
                                        foreach (object child in myRelatedEnd)
                                        {
                                            MethodInfo mInfo = newEntityCollection.GetType().GetMethod("Add");
                                            // Each child is cloned recursively. While that
                                            // happens, this entity and its ancestors stay in the
                                            // tracking list.
                                            mInfo.Invoke(newEntityCollection, new object[] { ((EntityObject)child).Clone() });
                                        }
                                        myProperty.SetValue(newEntity, newEntityCollection, null);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The whole thread's list is cleared so the next Clone on this thread starts
                    // empty. Each recursion level wraps the exception again, so a deep failure
                    // arrives as nested exceptions.
                    _tracking.Clear();
                    throw new Exception("Error On Clone EntityObject", ex);
                }
            }
            if (outermost) _tracking.Clear();
            return newEntity as EntityObject;
        }
        #region EntityFrameworkClone
        //EntityFramework5.0 Function
        [ThreadStatic]
        public static List<SelfReferencesTracking> _tracking;
        #endregion
        #endregion
        /// <summary>
        /// Looks up the entity's state entry by its key and marks each field of the current-values
        /// record as modified. GetObjectStateEntry throws if the context does not track that key.
        /// </summary>
        public static void SetAllModified(this EntityObject entity, ObjectContext context)
        {
            var entry = context.ObjectStateManager.GetObjectStateEntry(entity.EntityKey);
            // FieldType here is the metadata member of the field, so its Name is the property name
            // passed to SetModifiedProperty.
            var propertyNames = entry.CurrentValues.DataRecordInfo.FieldMetadata
                .Select(pn => pn.FieldType.Name);

            foreach (var propertyName in propertyNames)
            {
                entry.SetModifiedProperty(propertyName);
            }
        }

        #region NION Function IEntityWithChangeTracker ...
        /// <summary>
        /// IEntityWithChangeTracker NION
        /// </summary>

        public static void SetEntityTrackingNull(this EntityObject entity)
        {
            // If clearing the tracker throws, the exception is swallowed and the call does
            // nothing.
            try
            {
                ((IEntityWithChangeTracker)entity).SetChangeTracker(null);
            }
            catch
            {

            }
        }
        #endregion
    }


}
