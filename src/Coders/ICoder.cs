using System.Collections.Generic;
namespace Wit.Coders {
    /// <summary>
    /// 编码规则
    /// </summary>
    public interface ICoder : INamedComponent {
        /// <summary>
        /// 解析编号
        /// </summary>
        /// <param name="code">编号</param>
        /// <returns>编号子项</returns>
        IEnumerable<ICoderItem> Parse(string code);

        /// <summary>
        /// 解析编号名称
        /// </summary>
        /// <param name="code">编号</param>
        /// <returns>编号名称</returns>
        string ParseName(string code);

        /// <summary>
        /// 是否强制产生编号
        /// </summary>
        bool AutoUpdate {
            // Whether a code must be generated.
            get;
            set;
        }

        /// <summary>
        /// 编号子项集
        /// </summary>
        IEnumerable<ICoderItem> CoderItems {
            // Top-level items only; child items hang off each ICoderItem. Changes go through
            // AddCoderItem and RemoveCoderItem.
            get;
        }

        /// <summary>
        /// 添加编号子项
        /// </summary>
        /// <param name="item">编号子项</param>
        void AddCoderItem(ICoderItem item);

        /// <summary>
        /// 移除编号子项
        /// </summary>
        /// <param name="item">编号子项</param>
        void RemoveCoderItem(ICoderItem item);

        /// <summary>
        /// 获得新的完整编号
        /// </summary>
        /// <returns>完整编号</returns>
        string GetNewCodeString();

        /// <summary>
        /// 在某编号子项基础上获得新的完整编号
        /// </summary>
        /// <param name="item">编号子项</param>
        /// <returns>完整编号</returns>
        string GetNewCodeString(ICoderItem item);
        
    }
}
