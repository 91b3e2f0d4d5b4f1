using System;
using System.Collections.Generic;
namespace Wit.Coders {
    /// <summary>
    /// 编号类型
    /// </summary>
    public enum CodeType {
        /// <summary>
        /// Kind of value a coder item contributes to the full code.
        /// </summary>
        String,
        DateTime,
        Number
    }

    /// <summary>
    /// 编号子项
    /// </summary>
    public interface ICoderItem : IComponent {
        /// <summary>
        /// 编号子项参考编号
        /// </summary>
        ICoder Coder {
            get;
            set;
        }

        /// <summary>
        /// 父编号子项
        /// </summary>
        ICoderItem Parent {
            // Items form a tree: the coder holds top-level items, and each item may hold child
            // items that point back here.
            get;
            set;
        }

        /// <summary>
        /// 编号
        /// </summary>
        string Code {
            // Read-only; CodeValue, CodeLength, CodeType and Format are the settable parts.
            get;
        }

        /// <summary>
        /// 编号长度
        /// </summary>
        int CodeLength {
            // Length of this item's part of the code.
            get;
            set;
        }

        /// <summary>
        /// 编号类型
        /// </summary>
        CodeType CodeType {
            get;
            set;
        }

        /// <summary>
        /// 名称
        /// </summary>
        string Name {
            get;
            set;
        }

        /// <summary>
        /// 编号数值
        /// </summary>
        string CodeValue {
            // Stored as a string whatever the CodeType.
            get;
            set;
        }

        /// <summary>
        /// 获得全新的完整编号
        /// </summary>
        /// <returns>完整编号</returns>
        string GetNewFullCodeString();

        /// <summary>
        /// 格式化
        /// </summary>
        string Format {
            get;
            set;
        }

        /// <summary>
        /// 编号子项集
        /// </summary>
        IEnumerable<ICoderItem> CoderItems {
            // Child items; changes go through AddCoderItem and RemoveCoderItem.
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
    }
}
