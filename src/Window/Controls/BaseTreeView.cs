/*
 * Tree view for BaseTreeNode items, with images from the resource service's image list. Check
 * boxes serve as multi-selection, and CheckedNodes walks the whole tree to collect the checked
 * BaseTreeNode items. Selection changes are raised again as TreeNodeChanged. TreeNodeOperated
 * fires only when code calls FireTreeNodeOperated with a node and its operation arguments.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Wit.Services;

namespace Wit.Window.Controls
{
    /// <summary>
    /// 树节点组件操作委托
    /// </summary>
    /// <param name="sender">源节点</param>
    /// <param name="args">参数</param>
    public delegate void TreeNodeOperatedHandle(object sender, ComponentOperationArgs args);

    /// <summary>
    /// 当前节点改变委托
    /// </summary>
    public delegate void TreeNodeChangedHandle(object sender, EventArgs args);

    /// <summary>
    /// 显示BaseTreeNode的树，图片取自资源服务
    /// </summary>
    public class BaseTreeView : TreeView
    {
        /// <summary>
        /// 节点的组件被操作时触发
        /// </summary>
        public event TreeNodeOperatedHandle TreeNodeOperated;

        /// <summary>
        /// 当前节点改变时触发
        /// </summary>
        public event TreeNodeChangedHandle TreeNodeChanged;

        private bool isAutoUpdate = true;

        public virtual void Initialize()
        {
            // The image list is assigned here rather than in a constructor, so call Initialize
            // before nodes need their images.
            this.ImageList = ServiceManager.ResourceService.ImageList;
        }

        /// <summary>
        /// 是否多选（以复选框选择）
        /// </summary>
        public bool IsMulSelect
        {
            get { return CheckBoxes; }
            set { CheckBoxes = value; }
        }

        /// <summary>
        /// 节点是否随组件操作自动更新
        /// </summary>
        public bool IsAutoUpdate
        {
            get { return isAutoUpdate; }
            set { isAutoUpdate = value; }
        }

        public new BaseTreeNode SelectedNode
        {
            // Returns null when the selected node is a plain TreeNode rather than a BaseTreeNode.
            get { return base.SelectedNode as BaseTreeNode; }
            set { base.SelectedNode = value; }
        }

        /// <summary>
        /// 所有选中复选框的节点
        /// </summary>
        public IEnumerable<BaseTreeNode> CheckedNodes
        {
            get
            {
                List<BaseTreeNode> nodes = new List<BaseTreeNode>();
                AddCheckedNodes(Nodes, nodes);
                return nodes;
            }
        }

        /// <summary>
        /// Depth-first pre-order, so a parent is listed before its children. The children of
        /// unchecked nodes and of plain TreeNodes are still searched.
        /// </summary>
        private void AddCheckedNodes(TreeNodeCollection treeNodes, List<BaseTreeNode> nodes)
        {
            foreach (TreeNode node in treeNodes)
            {
                if (node.Checked && node is BaseTreeNode)
                    nodes.Add((BaseTreeNode)node);
                AddCheckedNodes(node.Nodes, nodes);
            }
        }

        /// <summary>
        /// 触发TreeNodeOperated事件
        /// </summary>
        public void FireTreeNodeOperated(BaseTreeNode node, ComponentOperationArgs args)
        {
            // With no subscribers this does nothing; the node, not the tree, is passed as sender.
            if (TreeNodeOperated != null)
                TreeNodeOperated(node, args);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (TreeNodeChanged != null)
                TreeNodeChanged(this, EventArgs.Empty);
        }
    }
}
