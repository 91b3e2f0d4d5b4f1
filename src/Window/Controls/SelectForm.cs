/*
 * Generic base form for picking components of type T; subclasses override SelectedComponent and
 * SelectedComponents to report the choice. By default these return default(T) and an empty list,
 * so a subclass that does not override them reports no selection.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Wit;


namespace Wit.Window.Controls
{
	/// <summary>
	/// SelectForm 的摘要说明。
    /// 用于选择组件的窗体
	/// </summary>
	public class SelectForm<T>:Form where T:IComponent
	{
        /// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

        public SelectForm()
        {
        }

        
        /// <summary>
        /// 用户选中的一个组件
        /// </summary>
        public virtual T SelectedComponent
        {
            get { return default(T); }
        }

        /// <summary>
        /// 用户选中的多个组件
        /// </summary>
        public virtual IEnumerable<T> SelectedComponents
        {
            // A new list is built on each read, so changes a caller makes do not carry over to the
            // next read.
            get { return new List<T>(); }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer container is disposed only when disposing is true; base.Dispose runs in
            // both cases.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			ClientSize = new System.Drawing.Size(292, 273);
			this.Name = "SelectForm";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SelectForm";
		}
		#endregion
	}
}
