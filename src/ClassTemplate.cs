/*
 * Holds a name that falls back to the runtime type name when nothing has been set. The Name getter
 * fills that fallback in lazily, while GetClassName returns the raw field and can still be empty
 * if Name was never read. Both setters reject null or empty input with an exception.
 */
using System;

namespace Wit
{
    public class ClassTemplate
    {
        public ClassTemplate()
        {

        }

        public ClassTemplate(string name) : this()
        {
            _name = name;
        }

        private string _name = string.Empty;

        public string Name
        {
            get
            {
                //如果为空默认返回本类型的类别名称
                if (string.IsNullOrEmpty(_name))
                {
                    // The fallback is stored, so later reads of Name and GetClassName both return
                    // it.
                    _name =this.GetType().ToString();
                }
                return _name;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new Exception("传入的参数无效");
                }
                _name = value;
            }
        }
        /// <summary>
        /// 获取业务名称
        /// </summary>
        public string GetClassName()
        {
            return _name;
        }
        /// <summary>
       /// 设置业务名称
       /// </summary>
        public void SetClassName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new Exception("传入的参数无效");
            }
            _name = name;
        }
    }
}
