using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Objects;

namespace Wit {
    /// <summary>
    /// 组件管理器
    /// </summary>
    public interface IComponentManager<T> : IComponentManager where T : class,IComponent {
        #region 属性
        /// <summary>
        /// 数据模型
        /// </summary>
        ObjectContext DataContext { get; set; }

        /// <summary>
        /// 排序表达式
        /// </summary>
        Expression OrderByExpression { get; set; }
        #endregion

        #region 基本
        /// <summary>
        /// 创建一个新的组件
        /// </summary>
        /// <returns>组件</returns>
        T Create();

        /// <summary>
        /// 添加组件
        /// </summary>
        /// <param name="component">组件</param>
        void Add(T component);

        /// <summary>
        /// 添加组件
        /// </summary>
        /// <param name="components">组件集合</param>
        void Add(IEnumerable<T> components);

        /// <summary>
        /// 移除组件
        /// </summary>
        /// <param name="component">组件</param>
        void Remove(T component);

        /// <summary>
        /// 移除组件
        /// </summary>
        /// <param name="components">组件集合</param>
        void Remove(IEnumerable<T> components);
        #endregion

        #region 查找
        /// <summary>
        /// 按照ID查找组件
        /// </summary>
        /// <param name="componentID">组件ID</param>
        /// <returns>组件</returns>
        T Get(string componentID);

        /// <summary>
        /// 获得满足条件的组件
        /// </summary>
        /// <returns>组件集合</returns>
        IQueryable<T> Get();

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="page">页号</param>
        /// <param name="count">返回组件数量</param>
        /// <returns>查询结果</returns>
        IEnumerable<T> Get(int page, int count);

        /// <summary>
        /// 获得组件数量
        /// </summary>
        /// <returns>查询结果</returns>
        int GetCount();
        #endregion
    }
}
