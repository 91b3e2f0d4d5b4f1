/*
 * Tree node that mirrors one component. It takes its text and icon from an explicit name and image
 * name or, when those are empty, from the component, and it subscribes to the component's
 * Operation event. Each event is re-raised as ComponentOperated. When the node sits in a
 * BaseTreeView, the event is also handled on the view's thread: the view is notified, a property
 * change refreshes text and icon, and with auto-update on, selection, deletion and child changes
 * are mirrored in the tree.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Wit.Services;

namespace Wit.Window.Controls
{
    /// <summary>
    /// BaseTreeNode
    /// </summary>
    public class BaseTreeNode : TreeNode
    {

        /// <summary>
        /// Builds a node without a component; text and icon come only from name and imageName.
        /// </summary>
        public BaseTreeNode(string name, string imageName):this(null,name,imageName)
        {
        }

        public BaseTreeNode(IComponent component)
            : this(component, String.Empty, String.Empty)
        { }

        public BaseTreeNode(IComponent component, string imageName)
            : this(component, String.Empty, imageName)
        { }

        /// <summary>
        /// construct a new BaseTreeNode from a component
        /// </summary>
        public BaseTreeNode(IComponent component, string name, string imageName)
        {
            // The field feeds SetText; Name is the TreeNode key.
            this.name = name;
            this.Name = name;
            this.imageName = imageName;

            this.component = component;
            // The removal paths in HandleComponentOperation unsubscribe this same handler.
            if (component != null) this.component.Operation += new ComponentOperationHandle(this.OnComponentOperation);

            Initialization();
        }
        private void Initialization()
        {
            SetText();
            // The normal and selected icon both use the same index.
            SelectedImageIndex = ImageIndex = GetImageIndex();
        }
        public bool IsLoaded
        {
            get { return isLoaded; }
            set { isLoaded = value; }
        }
        /// <summary>
        /// get the component in this node
        /// </summary>
        public IComponent Component
        {
            get { return component; }
        }

        protected virtual void SetText()
        {
            // An explicit name wins over the component's ToString; with neither, Text is left as
            // it was.
            if (!string.IsNullOrEmpty(name))
                Text = name;
            else if (component != null)
                Text = component.ToString();
        }

        /// <summary>
        /// imageName wins over the component's type image; with neither, the last index is kept,
        /// which starts at -1.
        /// </summary>
        protected virtual int GetImageIndex()
        {
            if (imageName != null && imageName != "")
                imageIndex = ServiceManager.ResourceService.GetImageIndex(imageName);
            else if (component != null)
                imageIndex = ServiceManager.ResourceService.GetComponentImageIndex(component);
            return imageIndex;
        }
        protected virtual void OnComponentOperation(object sender, ComponentOperationArgs args)
        {
            if (ComponentOperated != null)
                ComponentOperated(this, args);
            // A node not yet in a tree, or in another kind of TreeView, stops after raising the
            // event.
            BaseTreeView contentTreeView = TreeView == null ? null : TreeView as BaseTreeView;
            if (contentTreeView == null)
                return;
            HandleComponentOperation(contentTreeView, args);
        }

        protected void HandleComponentOperation(object sender, ComponentOperationArgs args)
        {
            BaseTreeView treeView = sender as BaseTreeView;
            // When called off the view's thread, the call is re-posted to that thread with the
            // view as sender, and the second call then takes the else branch.
            if (treeView.InvokeRequired)
            {
                ControlUtil.BeginInvoke(treeView, new ComponentOperationHandle(HandleComponentOperation), new object[] { treeView, args });
            }
            else
            {
                treeView.FireTreeNodeOperated(this, args);
                switch (args.ComponentOperation)
                {
                    
                    case ComponentOperation.PropertyChanged:
                        // Re-reads text and icon from name, imageName or the component.
                        Initialization();
                        break;
                    default:
                        break;
                }
                if (treeView.IsAutoUpdate)
                {
                    switch (args.ComponentOperation)
                    {
                        case ComponentOperation.Selected:
                            // This node's component must be non-null here; selection moves to this
                            // node only when some node is already selected and it holds a
                            // different component.
                            if (treeView.SelectedNode != null
                                && !Component.Equals(((BaseTreeNode)treeView.SelectedNode).Component))
                            {
                                treeView.SelectedNode = this;
                            }
                            break;

                        // Selection moves first to the previous sibling, else to the parent, so
                        // the view still has a selected node once this one is removed.
                        case ComponentOperation.Deleted:
                            if (PrevNode != null)
                                treeView.SelectedNode = PrevNode as BaseTreeNode;
                            else if (Parent != null)
                                treeView.SelectedNode = Parent as BaseTreeNode;
                            component.Operation -= new ComponentOperationHandle(this.OnComponentOperation);
                            Remove();
                            break;

                        // args.Args carries the new child; anything that is not an IComponent is
                        // ignored.
                        case ComponentOperation.InsertedChild:
                            IComponent child = args.Args as IComponent;
                            if (child != null)
                            {
                                BaseTreeNode newNode = new BaseTreeNode(child);
                                Nodes.Add(newNode);
                                treeView.SelectedNode = newNode;
                            }
                            break;
                        case ComponentOperation.RemovedChild:
                            {
                                BaseTreeNode removedNode = null;
                                // Every child must be a BaseTreeNode, since the loop casts each
                                // one; only the first child whose component equals args.Args is
                                // removed.
                                foreach (BaseTreeNode node1 in Nodes)
                                {
                                    if (node1.Component != null && node1.Component.Equals(args.Args))
                                    {
                                        removedNode = node1;
                                        break;
                                    }
                                }
                                if (removedNode != null)
                                {
                                    // Selection goes to the removed node's previous sibling, or to
                                    // this node when the removed node was first.
                                    if (removedNode.PrevNode != null)
                                        treeView.SelectedNode = removedNode.PrevNode as BaseTreeNode;
                                    else
                                        treeView.SelectedNode = this;
                                    removedNode.component.Operation -= new ComponentOperationHandle(removedNode.OnComponentOperation);
                                    Nodes.Remove(removedNode);
                                }
                            }
                            break;

                        case ComponentOperation.ClearedChildren:
                            // This node is selected before its children go, so the selection never
                            // points at a cleared node.
                            treeView.SelectedNode = this;
                            foreach (BaseTreeNode node1 in Nodes)
                                if (node1.component != null) node1.component.Operation -= new ComponentOperationHandle(node1.OnComponentOperation);
                            Nodes.Clear();
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        public event TreeNodeOperatedHandle ComponentOperated;

        /// <summary>
        /// 界面上的图片名
        /// </summary>
        private string imageName;
        /// <summary>
        /// 业务上的对象
        /// </summary>
        private IComponent component = null;
        /// <summary>
        /// 界面上的显示名
        /// </summary>
        private string name;
        /// <summary>
        /// -1 means no icon until an image name or component supplies one.
        /// </summary>
        private int imageIndex = -1;
        private bool isLoaded = false;
     
    }
}
