/*
 * Offers two list helpers: one counts any sequence by walking it, the other copies a list into a
 * list of another reference type.
 */
using System;
using System.Collections.Generic;

namespace Wit
{
    /// <summary>
    /// 列表操作的帮助类
    /// </summary>
    public class ListHelper
    {
        /// <summary>
        /// 计算给定泛型列表的元素个数
        /// </summary>
        /// <typeparam name="T">列表类型</typeparam>
        /// <param name="enumeralble">列表对象</param>
        /// <returns>列表中的元素个数</returns>
        public static int ListCount <T>( IEnumerable<T> enumeralble )  
        {
            // The count comes from stepping through every element, so the cost grows with length
            // and an endless sequence never returns.
            int count=0;
            IEnumerator<T> enumerator = enumeralble.GetEnumerator();
            while(enumerator.MoveNext())
                count++;
            return count;
        }
        /// <summary>
        /// 转换列表类型
        /// </summary>
        /// <typeparam name="T">源列表类型</typeparam>
        /// <typeparam name="C">目标列表类型</typeparam>
        /// <param name="list">源列表</param>
        /// <returns>转换后的目标列表</returns>
        public static List<C> ListConverter<T, C>( List<T> list ) where C : class
        {
            return list.ConvertAll<C>( Convert<T, C> );
        }

        /// <summary>
        /// The 'as' cast yields null for any element that isn't a C, so ListConverter keeps the
        /// length: the object list {"a", 1} converted to string gives {"a", null}.
        /// </summary>
        private static C Convert <T, C>( T input) where C : class
        {
            return input as C;
        }

    }
}
