/*
 * Generic base form for viewing and editing one component of type T. Assigning Component sets the
 * title, sets read-only mode from the component's Edit grant, then calls LoadProperties.
 * Subclasses fill their controls there and write them back in SaveProperties. The form works as a
 * standalone window or, after SetParent, embedded in a control; OnOk and OnCancel reload the
 * properties when embedded and close otherwise.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Wit;
using System.Drawing;
using Wit.Services;

namespace Wit.Window.Controls
{
    public class ComponentForm<T> : Form, ComponentForm where T : IComponent
    {
        private T component = default(T);
        ToolTip toolTip1 = new ToolTip();
        private bool isReadOnly = false;

        public ComponentForm()
        {
            //初始化窗体
            this.AutoScroll = true;
            StartPosition = FormStartPosition.CenterScreen;
            this.Closed += new EventHandler(ComponentForm_Closed);
        }

        public virtual void Initialize()
        {

        }

        /// <summary>
        /// Initialize runs on load, before the form is first shown and before the Load event
        /// handlers.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.Initialize();
            base.OnLoad(e);
        }

        public virtual void SetParent(Control control)
        {
            Dock = DockStyle.Fill;
            // TopLevel must be false before the form can be added to another control's Controls;
            // otherwise Add throws.
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            control.Controls.Add(this);
            Show();
        }


        /// <summary>
        /// 窗口要显示的组件
        /// </summary>
        public virtual T Component
        {
            get { return component; }
            set
            {
                component = value;
                SetFormTitel();
                //根据授权情况改变只读状态
                ReadOnly = !component.HasOperationGrant(OperationType.Edit);
                this.LoadProperties();
            }
        }
        /// <summary>
        /// 设置窗体的标题
        /// </summary>
        public virtual void SetFormTitel()
        {
            // A component with an empty ID is treated as new, giving a new-item prefix followed by
            // the type name. Otherwise the type name and the component's text are joined by " - ".
            if (string.IsNullOrEmpty(component.ID))
            {
                this.Text = "新建 - " + ServiceManager.ComponentService.GetName(component);
            }
            else
            {
                this.Text = ServiceManager.ComponentService.GetName(component)+" - " + component.ToString();
            }
        }
        /// <summary>
        /// 窗口要显示的组件
        /// </summary>
        public virtual void SetComponent(IComponent component)
        {
            // The cast throws InvalidCastException when the argument is not a T.
            Component = (T)component;
        }
        /// <summary>
        /// 窗体是否是只读的
        /// </summary>
        public virtual bool ReadOnly
        {
            get { return isReadOnly; }
            set
            {
                isReadOnly = value;
                // The state is pushed to the controls present at this moment; controls added later
                // are not updated until ReadOnly is set again.
                if (isReadOnly) { SetReadForm(); }
                else this.SetWriteForm();
            }
        }

        /// <summary>
        /// 加载窗体内对象的属性
        /// </summary>
        protected virtual void LoadProperties()
        {
          
        }

        /// <summary>
        /// 保存窗体内对象的属性
        /// </summary>
        public virtual bool SaveProperties()
        {
            return true ;
        }

        public virtual void OnOk()
        {
            if (this.SaveProperties())
            {
                // If SaveProperties returns false, nothing happens and the form stays open with
                // the user's input.
                if (Parent != null) this.LoadProperties();
                else this.Close();
            }
        }

        public virtual void OnCancel()
        {
            if (Parent != null) this.LoadProperties();
            else this.Close();
        }

        protected void SetControlOnlyRead(Control control)
        {
            ControlUtil.SetControlReadOnly(control);
            // Recurses depth-first so containers such as panels pass the state to every nested
            // child.
            foreach (Control c in control.Controls)
            {
                SetControlOnlyRead(c);
            }
        }


        protected void SetControlEnable(Control control)
        {
            ControlUtil.SetControlEnable(control);
            foreach (Control c in control.Controls)
            {
                SetControlEnable(c);
            }
        }

        //设置为只读状态
        protected virtual void SetReadForm()
        {
            foreach (Control c in this.Controls)
            {
                SetControlOnlyRead(c);
            }
        }
        protected virtual void SetWriteForm()
        {
            foreach (Control c in this.Controls)
            {
                SetControlEnable(c);
            }
        }




        #region Windows 窗体设计器生成的代码
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ComponentForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Name = "ComponentForm";
            this.Text = "属性窗口";
            this.ResumeLayout(false);

        }

        #endregion

        private void ComponentForm_Closed(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Explicit interface members are not reachable through this, so these calls resolve to the
        /// Form methods and do not loop back into themselves.
        /// </summary>
        void ComponentForm.Show()
        {
 	        base.Show();
        }

        void ComponentForm.Show(IWin32Window c)
        {
            this.Show(c);
        }

        DialogResult ComponentForm.ShowDialog()
        {
 	        return this.ShowDialog();
        }

        DialogResult ComponentForm.ShowDialog(IWin32Window c)
        {
 	        return this.ShowDialog(c);
        }

        void ComponentForm.BringToFront()
        {
 	        this.BringToFront();
        }
    }
}
