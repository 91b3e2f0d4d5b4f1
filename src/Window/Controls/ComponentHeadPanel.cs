/*
 * Header panel that shows a component's icon and display name in a bold label, with an optional
 * line bar beneath. Assigning Component moves the Operation subscription from the old component to
 * the new one and refreshes the label. Later PropertyChanged events rewrite the name, and Dispose
 * drops the subscription. ComponentClass fills the same label from a component type name without
 * subscribing to anything.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Wit.Services;

namespace Wit.Window.Controls
{
    /// <summary>
    /// 主控件头部
    /// </summary>
    public class ComponentHeadPanel : System.Windows.Forms.Panel
    {
        public ComponentHeadPanel()
        {
            InitializeComponent();

            // One delegate instance is kept so the same handler is both added and removed.
            onComponentOperation = new ComponentOperationHandle(OnComponentOperation);
            this.Font = new System.Drawing.Font("宋体", 9f,FontStyle.Bold);
        }

        public IComponent Component
        {
            set
            {
                // Null and the current component are ignored, so the label is not reset and the
                // handler is not subscribed twice.
                if (value != null && component != value)
                {
                    if (component != null) component.Operation -= onComponentOperation;
                    component = value;
                    label.Image = ServiceManager.ResourceService.GetComponentImage(component);

                    component.Operation += onComponentOperation;
                    SetName();
                }
            }
        }
        /// <summary>
        /// 重新设置控件头部名称
        /// </summary>
        public void SetName()
        {
            // Needs a component already assigned. An empty ID shows only the type's display name;
            // otherwise, for example, type name "T" and ToString "A" give "    T - A".
            if(component.ID=="")
            label.Text = string.Format(labelFormat, ServiceManager.ComponentService.GetName(component));
            else
            {
                label.Text = string.Format(labelFormat, ServiceManager.ComponentService.GetName(component)+" - "+component.ToString());
            }

        }
        /// <summary>
        /// 获取或设置底部线条显示
        /// </summary>
        public bool IsShowDownLine
        {
            get { return isShowDownLine; }
            set 
            {
                isShowDownLine = value;
                lineBar.Visible = value;
                // Calling OnResize re-applies the height for the new line setting.
                OnResize(System.EventArgs.Empty);
            }
        }
        public string ComponentClass
        {
            set
            {
                try
                {
                    // If the image lookup throws, the label keeps its previous image while the
                    // text is still updated.
                    label.Image = ServiceManager.ResourceService.GetComponentImage(value);
                }
                catch
                {
                }
                label.Text = string.Format(labelFormat, ServiceManager.ComponentService.GetName(value));
            }
        }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The height is forced on every resize, 32 with the line bar and 26 without, whatever
            // size the caller set.
            Height = IsShowDownLine ? 32 : 26;
        }
        /// <summary>
        /// 修改控件显示中文名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void OnComponentOperation(object sender, ComponentOperationArgs args)
        {
            switch (args.ComponentOperation)
            {
                case ComponentOperation.PropertyChanged:
                    SetName();
                    break;
                default:
                    break;
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing keeps the component's event from holding a reference to this panel
                // after disposal.
                if (component != null) component.Operation -= onComponentOperation;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ComponentHeadPanel));
            this.lineBar = new Wit.Window.Controls.LineBar();
            this.label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lineBar
            // 
            this.lineBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lineBar.Location = new System.Drawing.Point(0, 30);
            this.lineBar.Name = "lineBar";
            this.lineBar.Size = new System.Drawing.Size(474, 6);
            this.lineBar.TabIndex = 0;
            // 
            // label
            // 
            this.label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label.Image = ((System.Drawing.Image)(resources.GetObject("label.Image")));
            this.label.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label.Location = new System.Drawing.Point(0, 0);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(474, 30);
            this.label.TabIndex = 2;
            this.label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ComponentHeadPanel
            // 
            this.Controls.Add(this.label);
            this.Controls.Add(this.lineBar);
            this.Name = "ComponentHeadPanel";
            this.Size = new System.Drawing.Size(474, 36);
            this.ResumeLayout(false);

        }
        #endregion



        /// <summary>
        /// Indents the label text by four spaces.
        /// </summary>
        private const string labelFormat = "    {0}";
        private System.Windows.Forms.Label label;
        private LineBar lineBar;
        private IComponent component;
        private bool isShowDownLine = true;
        private ComponentOperationHandle onComponentOperation;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
    }
}
