using System;
using System.Collections.Generic;

namespace Wit.LOV {
    /// <summary>
    /// LOV数值类型
    /// </summary>
    public enum LovValueType {
        /// <summary>
        /// 字符串类型
        /// </summary>
        String, 

        /// <summary>
        /// 数值类型
        /// </summary>
        Digital,
        
        /// <summary>
        /// 组件
        /// </summary>
        Component
    }


    /// <summary>
    /// LOV
    /// </summary>
    public interface ILov : INamedComponent {

        /// <summary>
        /// 数值类型
        /// </summary>
        LovValueType ValueType { get; set; }

        /// <summary>
        /// LOV项集
        /// </summary>
        IEnumerable<ILovItem> LovItems { get; }

        /// <summary>
        /// 添加LOV项
        /// </summary>
        /// <param name="item">LOV项</param>
        void AddLovItem(ILovItem item);

        /// <summary>
        /// 移除LOV项
        /// </summary>
        /// <param name="item">LOV项</param>
        void RemoveItem(ILovItem item);
    }
}
