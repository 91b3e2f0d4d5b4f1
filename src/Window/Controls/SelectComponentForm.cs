/*
 * A dialog that lists components of one type in a tree and lets the user pick one. Once the
 * multi-select box turns on tree check boxes, the user can pick several. The constructor fills the
 * tree from ServiceManager.ComponentService for the given type name. SelectedComponent and
 * SelectedComponents read either the checked nodes or the selected node, depending on check-box
 * mode. OK closes the dialog only when something is chosen, and the property button opens the
 * selected component's property form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Wit.Services;
namespace Wit.Window.Controls
{
    public class SelectComponentForm<T> : SelectForm<T>
        where T : class, IComponent
    {
        private System.Windows.Forms.Panel buttonPanel;
        public System.Windows.Forms.Button propertyButton;
        private System.Windows.Forms.CheckBox mulCheckBox;
        private LineBar lineBar1;
        public System.Windows.Forms.Button cancelButton;
        public System.Windows.Forms.Button okButton;
        private BaseTreeView treeView;

        /// <summary>
        /// With a null type, the tree starts empty.
        /// </summary>
        public SelectComponentForm() : this(null) { }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        public SelectComponentForm(string componentType)
        {
            InitializeComponent();

            // okButton has no DialogResult, so Enter or a click only runs OnOk, which decides
            // whether the dialog closes. cancelButton's Cancel result lets Escape close it.
            CancelButton = cancelButton;
            AcceptButton = okButton;
            okButton.Click += OnOk;
            treeView.Initialize();
            treeView.IsMulSelect = false;
            // 列出该类型管理器中的组件
            if (componentType != null)
                foreach (T component in ServiceManager.ComponentService.GetManager<T>(componentType).Get())
                    treeView.Nodes.Add(new BaseTreeNode(component));
        }
        public override T SelectedComponent
        {
            get
            {
                // In check-box mode this returns the first checked node whose component is a T,
                // skipping null and other types as SelectedComponents does.
                if (treeView.CheckBoxes)
                {
                    using (var enumerator = treeView.CheckedNodes.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            if (enumerator.Current.Component is T) return (T)enumerator.Current.Component;
                        }
                        return default(T);
                    }
                }
                else
                {
                    // In single-select mode, the selected node counts only when its component is a
                    // T.
                    if (treeView.SelectedNode != null && treeView.SelectedNode.Component is T)
                        return (T)treeView.SelectedNode.Component;
                    else
                        return default(T);
                }
            }
        }

        public override IEnumerable<T> SelectedComponents
        {
            get
            {
                // A new list is built on each read. It is empty when nothing is checked or
                // selected.
                List<T> components = new List<T>();

                if (treeView.CheckBoxes)
                {
                    foreach (BaseTreeNode node in treeView.CheckedNodes)
                    {
                        if (node.Component != null && node.Component is T)
                            components.Add((T)node.Component);
                    }
                }
                else
                {
                    if (treeView.SelectedNode != null && treeView.SelectedNode.Component != null && treeView.SelectedNode.Component is T)
                        components.Add((T)treeView.SelectedNode.Component);
                }
                return components;
            }
        }
        private void OnOk(object sender, EventArgs args)
        {
            // Clicking OK with nothing chosen leaves the dialog open.
            if (SelectedComponent != null)
                DialogResult = DialogResult.OK;
        }

        private void mulCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Check-box mode is what switches both selection properties from the selected node to
            // the checked nodes.
            treeView.CheckBoxes = mulCheckBox.Checked;
        }

        private void propertyButton_Click(object sender, EventArgs e)
        {
            T component = default(T);
            try
            {
                // With no selected node or a component of another type, this throws. The throw is
                // swallowed and component stays null.
                component = (T)treeView.SelectedNode.Component;
            }
            catch
            {
            }
            if (component != null)
            {
                ComponentForm form = ServiceManager.ComponentService.GetPropertyForm(component);
                // If the component has no property form, nothing is shown.
                if (form == null) return;
                form.SetComponent(component);
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Buttons sit on a 40-pixel panel docked at the bottom. The tree is anchored on all sides
        /// and fills the rest of the 414×319 client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.mulCheckBox = new System.Windows.Forms.CheckBox();
            this.lineBar1 = new Wit.Window.Controls.LineBar();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.treeView = new Wit.Window.Controls.BaseTreeView();
            this.propertyButton = new System.Windows.Forms.Button();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.propertyButton);
            this.buttonPanel.Controls.Add(this.mulCheckBox);
            this.buttonPanel.Controls.Add(this.lineBar1);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Controls.Add(this.okButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 279);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(414, 40);
            this.buttonPanel.TabIndex = 10;
            // 
            // mulCheckBox
            // 
            this.mulCheckBox.Location = new System.Drawing.Point(34, 13);
            this.mulCheckBox.Name = "mulCheckBox";
            this.mulCheckBox.Size = new System.Drawing.Size(54, 20);
            this.mulCheckBox.TabIndex = 8;
            this.mulCheckBox.Text = "多选";
            this.mulCheckBox.CheckedChanged += new System.EventHandler(this.mulCheckBox_CheckedChanged);
            // 
            // lineBar1
            // 
            this.lineBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lineBar1.Location = new System.Drawing.Point(0, 0);
            this.lineBar1.Name = "lineBar1";
            this.lineBar1.Size = new System.Drawing.Size(414, 6);
            this.lineBar1.TabIndex = 7;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(270, 10);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(68, 26);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "取消(&C)";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(190, 10);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(68, 26);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "确定(&O)";
            // 
            // treeView
            // 
            this.treeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView.ImageIndex = -1;
            this.treeView.IsAutoUpdate = false;
            this.treeView.IsMulSelect = false;
            this.treeView.Location = new System.Drawing.Point(4, 2);
            this.treeView.Name = "treeView";
            this.treeView.SelectedImageIndex = -1;
            this.treeView.SelectedNode = null;
            this.treeView.Size = new System.Drawing.Size(408, 274);
            this.treeView.TabIndex = 9;
            // 
            // propertyButton
            // 
            this.propertyButton.Location = new System.Drawing.Point(110, 10);
            this.propertyButton.Name = "propertyButton";
            this.propertyButton.Size = new System.Drawing.Size(68, 26);
            this.propertyButton.TabIndex = 9;
            this.propertyButton.Text = "属性(&P)";
            this.propertyButton.Click += new System.EventHandler(this.propertyButton_Click);
            // 
            // SelectComponentForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(414, 319);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.treeView);
            this.Name = "SelectComponentForm";
            this.ShowInTaskbar = false;
            this.Text = "选择...";
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
