using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq.Expressions;
using System.Data;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Data.Common;
using Wit.Services;
using Wit.Database;

namespace Wit
{
    #region 计算数据
    /// <summary>
    /// 实体管理
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ComponentManager<T> : IComponentManager<T>, IComponentManager, IDisposable
            where T : class, IComponent
    {
        /// <summary>
        /// 数据上下文
        /// </summary>
        protected ObjectContext dataContext = null;
        /// <summary>
        /// 排序
        /// </summary>
        protected Expression orderByExpression = null;
        /// <summary>
        /// 表名，根据实体类动态生成
        /// </summary>
        protected string ObjectContextName = string.Empty;
        /// <summary>
        /// 当前实体名
        /// </summary>
        protected string CurrentEntityName = string.Empty;

        #region query
        /// <summary>
        /// 根据ID获取查询
        /// </summary>
        protected Func<ObjectContext, string, string,T> GetFromIDQuery;
        #endregion

        /// <summary>
        /// 当前查询
        /// </summary>
        protected ObjectQuery<T> dataQuery = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ComponentManager()
        {
            #region query
            // These parameters shape the compiled delegate (context, entity set name, id) -> T;
            // "c" is only the parameter of the inner predicate.
            var pObjectContext = Expression.Parameter(typeof(ObjectContext), "ctx");
            var pName = Expression.Parameter(typeof(string), "entityname");
            var pID = Expression.Parameter(typeof(string), "id");
            var pT = Expression.Parameter(typeof(T), "c");

            // Reflection picks the overload First(IEnumerable<T>, Func<T,bool>) and closes it over
            // T; Single throws unless the filter leaves exactly one candidate, so the
            // parameter-type check is what separates it from First(source).
            var firstMethod = typeof(Enumerable).GetMethods()
                .Single(m => m.Name == "First" && m.IsGenericMethodDefinition &&
                m.IsStatic && m.GetGenericArguments().Length == 1 &&
                m.GetParameters().Length == 2 && m.ReturnType == m.GetGenericArguments()[0] &&
                m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[]{
					typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]),
					typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], typeof(bool))})).MakeGenericMethod(typeof(T));

            // Selects ToList(IEnumerable<T>), which has exactly one generic argument and one
            // parameter.
            var toListMethod = typeof(System.Linq.Enumerable).GetMethods()
                .Single(m => m.Name == "ToList" && m.IsGenericMethodDefinition &&
                m.IsStatic && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 1 &&
                m.ReturnType == typeof(List<>).MakeGenericType(m.GetGenericArguments()[0]) &&
                m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[] { 
					typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) })).MakeGenericMethod(typeof(T));

            // Selects the instance overload CreateQuery<T>(string, params ObjectParameter[]) and
            // closes it over T.
            var createQueryMethod = typeof(ObjectContext).GetMethods()
                .Single(m => m.Name == "CreateQuery" && m.IsGenericMethodDefinition &&
                m.IsStatic == false && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2 &&
                m.ReturnType == typeof(ObjectQuery<>).MakeGenericType(m.GetGenericArguments()[0]) &&
                m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[] {
					typeof(string), typeof(ObjectParameter[]) })).MakeGenericMethod(typeof(T));

            //The predicate is simple c => c.ID == id
            
            var predicate = Expression.Lambda<Func<T, bool>>(
                Expression.Equal(
                        Expression.Property(Expression.TypeAs(pT, typeof(IComponent)), typeof(IComponent).GetMethod("get_ID")),
                        pID, false, typeof(string).GetMethod("op_Equality", new Type[] { typeof(string), typeof(string) })),
                        pT);
            // Composes ctx.CreateQuery<T>(entityname, new ObjectParameter[0]).ToList().First(c =>
            // c.ID == id); ToList runs before First, so every row of the set is loaded and the
            // predicate is evaluated in memory, and First throws when no row matches.
            var firstQuery = Expression.Call(null, firstMethod, new Expression[] { 
                Expression.Call(null, toListMethod, new Expression[] { 
                        Expression.Call(pObjectContext, createQueryMethod, 
                            pName,Expression.NewArrayInit(typeof(ObjectParameter), new Expression[]{})
                        )
                    }),
                predicate
			});
            // CompiledQuery.Compile turns the lambda into a reusable delegate, which is stored for
            // this instance.
            GetFromIDQuery = CompiledQuery.Compile(Expression.Lambda<Func<ObjectContext, string, string, T>>(
                                firstQuery, pObjectContext, pName, pID));

            #endregion
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ComponentManager(ObjectContext dataContext)
            : this()
        {
            // The chained parameterless constructor has already compiled the ID query before the
            // context is stored.
            this.dataContext = dataContext;
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~ComponentManager()
        {          
        }

        /// <summary>
        /// 实体数据上下文
        /// </summary>
        public virtual ObjectContext DataContext
        {
            get
            {
                return dataContext;
            }
            set
            {
                dataContext = value;
            }
        }

        /// <summary>
        /// A static field of a generic class is separate for each closed type, so each
        /// ComponentManager&lt;T&gt; has its own dictionary.
        /// </summary>
        private static ConcurrentDictionary<string, string> lstEntitySQL = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Finds the first property carrying EdmScalarPropertyAttribute with EntityKeyProperty set,
        /// builds Entity SQL that filters on it, and runs it with FirstOrDefault, so no match gives
        /// null; without a key property it scans the whole table in memory.
        /// </summary>
        public virtual T Get(string componentID)
        {
            // The SQL text is cached per entity type in a static dictionary shared by all
            // instances and threads.
            var cKey = typeof(T).AssemblyQualifiedName;
            string strSQL = null;
            // Two threads can miss at the same time; both compute the same text, and the indexer
            // write below lets the last one stand.
            if(!lstEntitySQL.TryGetValue(cKey,out strSQL))
            {
                System.Reflection.PropertyInfo[] properties = typeof(T).GetProperties();
                foreach (System.Reflection.PropertyInfo field in properties)
                {
                    object[] attributes = field.GetCustomAttributes(false);
                    foreach (Attribute curr in attributes)
                    {
                        System.Data.Objects.DataClasses.EdmScalarPropertyAttribute property = curr as System.Data.Objects.DataClasses.EdmScalarPropertyAttribute;
                        if (property != null && property.EntityKeyProperty)
                        {
                            // String keys get a quoted placeholder that is later swapped for a
                            // parameter; other key types get a bare placeholder that is swapped
                            // for a number. Example: entity name "Users" and string key "Code"
                            // give "select value Users from Users where Users.Code='[###]'".
                            if(field.PropertyType == typeof(string))
                                strSQL ="select value "+ CurrentEntityName+ " from " + CurrentEntityName + " where " + CurrentEntityName + "." + field.Name + "='[###]'";
                            else
                                strSQL ="select value "+ CurrentEntityName+ " from " + CurrentEntityName + " where " + CurrentEntityName + "." + field.Name + "= [###] ";

                            // Only the first key property found is used, so for an entity with
                            // several key properties the filter covers just that one.
                            break;
                        }
                    }
                    // Leaves the property loop as soon as a key property has produced the SQL
                    // text.
                    if (strSQL!=null)
                    {
                        break;
                    }
                }
                // Null is cached as well when no key property exists, so the reflection scan is
                // not repeated and later calls go straight to the in-memory fallback.
                lstEntitySQL[cKey] = strSQL;
            }
            if (strSQL != null && strSQL != "")
            {
                // The quoted placeholder marks a string key; it becomes the parameter @id and the
                // ID is bound through ObjectParameter "id" rather than pasted into the text.
                if (strSQL.Contains("'[###]'"))
                {
                    strSQL = strSQL.Replace("'[###]'", "@id");
                    return this.DataContext.CreateQuery<T>(strSQL, new ObjectParameter("id", componentID)).FirstOrDefault<T>();
                }
                decimal number;
                // Non-string keys must parse as a decimal in the invariant culture: "42" gives 42,
                // "1,000" gives 1000 because NumberStyles.Number allows group separators, and
                // "abc" returns null without running any query.
                if (!decimal.TryParse(componentID, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                    return null;
                strSQL = strSQL.Replace("[###]", number.ToString(CultureInfo.InvariantCulture));
                return this.DataContext.CreateQuery<T>(strSQL).FirstOrDefault<T>();
            }
            else
            {
                // Used when no key property was found: every row is loaded, then compared by ID
                // with string equality.
                return this.TableQuery.ToList().Where(t => t.ID == componentID).FirstOrDefault<T>();
            }

        }
       
        /// <summary>
        /// 获取当前查询
        /// </summary>
        public virtual ObjectQuery<T> TableQuery
        {
            get
            {
                // Built once from CurrentEntityName and then reused; DataContext must be set
                // before the first read, and assigning null through the setter makes the next read
                // rebuild it.
                if (dataQuery == null)
                {
                    dataQuery = DataContext.CreateQuery<T>(CurrentEntityName);
                }
                return dataQuery;
            }
            set
            {
                dataQuery = value;
            }
        }

        /// <summary>
        /// 排序
        /// </summary>
        public Expression OrderByExpression
        {
            get
            {
                return orderByExpression;
            }
            set
            {
                orderByExpression = value;
            }
        }

        public virtual T Create()
        {
            // Instance creation goes to the component service; this manager neither tracks nor
            // adds the result.
            return ServiceManager.ComponentService.GetComponent<T>();
        }

        public virtual void Add(T component)
        {
            // AddObject receives the entity set name without enclosing brackets, so "[Users]"
            // becomes "Users".
            string entityName = CurrentEntityName.TrimStart('[').TrimEnd(']');
            DataContext.AddObject(entityName,component);          
        }

        public virtual void Add(IEnumerable<T> components)
        {
            foreach (T component in components)
            {
                Add(component);
            }
        }

        /// <summary>
        /// Gives the entity a key if it has none, attaches it when this context is not tracking it,
        /// then marks it deleted; the row is removed only when Update saves.
        /// </summary>
        public virtual void Remove(T component)
        {
            SetEntityKey(component);
            ObjectStateEntry entry = null;
            if (!DataContext.ObjectStateManager.TryGetObjectStateEntry(component, out entry))
            {
                (component as IEntityWithChangeTracker).SetChangeTracker(null);
                // Detaching from any previous change tracker comes first, then the entity is
                // attached; T must implement IEntityWithChangeTracker and IEntityWithKey when the
                // entity is not yet tracked.
                DataContext.Attach(component as IEntityWithKey);
            }
            DataContext.DeleteObject(component);
        }

        public virtual void Remove(IEnumerable<T> components)
        {
            foreach (T component in components)
            {
                Remove(component);
            }
        }


        public virtual IQueryable<T> Get()
        {
            return TableQuery;
        }
        public virtual IQueryable<T> GetQueryable()
        {
            return TableQuery;
        }
        public virtual IEnumerable<T> Get(int page, int count)
        {
            return GetQueryable(page, count);
        }

        /// <summary>
        /// Pages start at 1: page 3 with count 10 skips 20 rows and takes 10.
        /// </summary>
        public virtual IQueryable<T> GetQueryable(int page, int count)
        {
            // 页号从 1 开始
            return TableQuery.Skip((page - 1) * count).Take(count);
        }

        public virtual int GetCount()
        {
            // Count is evaluated as a database query on the current TableQuery.
            return TableQuery.Count();
        }


        public virtual void Update()
        {
                try
                {
                    // SaveChanges(true) accepts all changes after saving; any exception is
                    // rethrown wrapped, with the original kept as the inner exception.
                    dataContext.SaveChanges(true);
                }
                catch (Exception exc)
                {
                    throw new Exception("提交数据异常:", exc);
                }

        }

        /// <summary>
        /// 设置EntityKey
        /// </summary>
        /// <param name="component"></param>
        protected void SetEntityKey(T component)
        {
            // Only entities implementing IEntityWithKey and lacking a key get one; it names the
            // bracket-stripped entity set and a key member "ID" with the component's ID, so
            // "[Users]" and ID "a1" give a key on Users.ID = "a1".
            IEntityWithKey entityWithKey = component as IEntityWithKey;
            if (entityWithKey != null)
            {
                if (entityWithKey.EntityKey == null)
                {
                    string entityName = CurrentEntityName.TrimStart('[').TrimEnd(']');
                    EntityKey key = new EntityKey(entityName, "ID", component.ID);
                    entityWithKey.EntityKey = key;
                }
            }
        }
        #endregion

        #region IComponentManager
        public void Delete(IComponent component)
        {
            // The as cast passes null to Remove when the component is not a T.
            this.Remove(component as T);
        }

        IComponent IComponentManager.Get(string id)
        {
            return this.Get(id);
        }

        public void Save(IComponent component)
        {
            // Only components without an ID are handled: they get a new ID from DBHelper and are
            // added; a component that already has an ID is not passed to any method here, and
            // Update is still needed to write changes.
            if (string.IsNullOrEmpty(component.ID))
            {
                component.ID = DBHelper.GetNewID();
                this.Add(component as T);
            }
            else
            {
            }
        }
        #endregion

        #region IDisposable 成员
        public void Dispose()
        {
            // Disposes the context even when it was supplied through the constructor, so the
            // context's lifetime ends with this manager.
            if (DataContext!=null)
            {
                DataContext.Dispose();
            }
        }

        #endregion
    }

    #region 计算分离
    /// <summary>
    /// 组件管理实现
    /// </summary>
    /// <typeparam name="I"></typeparam>
    /// <typeparam name="T"></typeparam>
    public class ComponentManager<I, T> : ComponentManager<T>
            where I : class, IComponent
            where T : class, IComponent
    {

        public ComponentManager()
            : base()
        {
        }

        public ComponentManager(ObjectContext dataContext)
            : base(dataContext)
        {
        }

        /// <summary>
        /// Same parameter list as the base Create, so this hides it rather than overriding it; a
        /// reference typed as ComponentManager&lt;T&gt; reaches the base version. The as cast gives
        /// null when the created T is not an I.
        /// </summary>
        public virtual I Create()
        {
            return base.Create() as I;
        }

        public virtual void Add(I component)
        {
            base.Add(component as T);
        }

        public virtual void Add(IEnumerable<I> components)
        {
            // Cast<T> throws when the loop in the base Add reaches an element that is not a T, by
            // which point the earlier elements have already been added.
            base.Add(components.Cast<T>());
        }

        public virtual void Remove(I component)
        {
            base.Remove(component as T);
        }

        public virtual void Remove(IEnumerable<I> components)
        {
            // Unlike Add, elements are converted with as, so any that is not a T reaches the base
            // Remove as null.
            IList<T> componentList = new List<T>();
            foreach (I component in components)
                componentList.Add(component as T);
            base.Remove(componentList);
        }

        public virtual I Get(string componentID)
        {
            return base.Get(componentID) as I;
        }

        public virtual IQueryable<T> Get()
        {
            // Has the same signature as the base Get() and hides it, returning the same
            // TableQuery.
            return base.Get();
        }

        public virtual IEnumerable<I> Get(int page, int count)
        {
            IList<I> componentList = new List<I>();
            foreach (T component in base.Get(page, count))
                componentList.Add(component as I);
            return componentList;
        }

        /// <summary>
        /// 克隆数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public virtual T Clone(T entity)
        {
            EntityObject ent = entity as EntityObject;
            // Returns null for anything that is not an EntityObject; otherwise the result of its
            // Clone, cast back to T.
            if (ent == null)
            {
                return null;
            }
            return ent.Clone() as T;
        }

        /// <summary>
        /// 设置实体为整体修改更新状态
        /// </summary>
        /// <param name="entity"></param>
        public virtual void SetAllModify(T entity)
        {
            EntityObject ent = entity as EntityObject;
            if (ent == null)
            {
                // The entity must be an EntityObject; otherwise a plain Exception is thrown before
                // the context is touched.
                throw new Exception("转化数据为空");
            }
            // Same key, change-tracker and attach sequence as Remove, so a detached entity becomes
            // tracked by this context before SetAllModified is called.
            SetEntityKey(ent as T);
            ObjectStateEntry entry = null;
            if (!DataContext.ObjectStateManager.TryGetObjectStateEntry(ent, out entry))
            {
                (ent as IEntityWithChangeTracker).SetChangeTracker(null);
                DataContext.Attach(ent as IEntityWithKey);
            }
            ent.SetAllModified(DataContext);
        }
    }
    #endregion
}
