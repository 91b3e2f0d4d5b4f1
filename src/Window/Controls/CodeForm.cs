/*
 * A modal dialog for picking a code from a coder's item hierarchy. Setting CodeName looks up the
 * named ICoder through the component service and rebuilds the tree as one root node with every
 * coder item nested beneath it, then selects the root. Moving the tree selection copies the
 * selected item's Code into the text box, or empties it when the node holds no item. OK acts only
 * when the trimmed text is non-empty and a coder was loaded: it replaces the text with a newly
 * generated code string and closes with DialogResult.OK. Cancel, also wired as the form's
 * CancelButton so Escape triggers it, closes with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Wit.Coders;
using Wit.Services;

namespace Wit.Window.Controls {
	/// <summary>
	/// 编码窗口。
	/// </summary>
	public class CodeForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox codeText;
		private BaseTreeView treeView;
		private OKCancelPanel buttonPanel;
		private System.ComponentModel.Container components = null;
		private string codeName;
		private ICoder coder;

		public CodeForm()
		{
			InitializeComponent();

			buttonPanel.OkButton.Click += new EventHandler(OnOk);
			buttonPanel.CancelButton.Click += new EventHandler(OnCancel);
			// Registering the panel's cancel button as the form's CancelButton makes the Escape
			// key run the same OnCancel handler.
			this.CancelButton = buttonPanel.CancelButton;

			//treeView zhuangz
			treeView.Initialize();
			treeView.TreeNodeChanged += new TreeNodeChangedHandle(OnTreeNodeChanged);
		}

		/// <summary>
		/// 获得或设置编码。
		/// </summary>
		public string Code
		{
			// The getter trims, so text made only of spaces reads as empty and OnOk then does
			// nothing.
			get{return codeText.Text.Trim();}
			set{codeText.Text = value;}
		}

		/// <summary>
		/// 获得或设置编码名。
		/// </summary>
		public string CodeName
		{
			get {
				return codeName;
			}
			set {
				codeName = value;
				// Every node is cleared before rebuilding, so assigning CodeName again replaces
				// the whole tree.
				treeView.Nodes.Clear();
				IComponentManager<ICoder> manager = ServiceManager.ComponentService.GetManager<ICoder>();
				coder = manager.Get(codeName);

				BaseTreeNode root = new BaseTreeNode("编码树", "product.gif");
				treeView.Nodes.Add(root);
				BaseTreeNode node;
				// Each top-level coder item becomes a child of the root, and AddCoderItemNode adds
				// that item's descendants beneath it.
				foreach(ICoderItem item in coder.CoderItems) {
					node = new BaseTreeNode(item);
					root.Nodes.Add(node);
					AddCoderItemNode(item, node);
				}
				root.Expand();
				treeView.SelectedNode = root;
			}
		}

		/// <summary>
		/// 获得选定的编码节点。
		/// </summary>
		public ICoderItem SelectedCoderItem
		{
			get {
				// Returns null whenever the selected node's component is not an ICoderItem.
				return treeView.SelectedNode.Component as ICoderItem;
			}
		}

		/// <summary>
		/// 编码树。
		/// </summary>
		public BaseTreeView TreeView
		{
			get {
				return treeView;
			}
		}
		
		//增加
		private void AddCoderItemNode(ICoderItem codeItem, BaseTreeNode parent) {
			BaseTreeNode node;
			foreach(ICoderItem item in codeItem.CoderItems) {
				node = new BaseTreeNode(item);
				parent.Nodes.Add(node);
				AddCoderItemNode(item, node);
			}
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing){
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.treeView = new BaseTreeView();
			this.label1 = new System.Windows.Forms.Label();
			this.codeText = new System.Windows.Forms.TextBox();
			this.buttonPanel = new Wit.Window.Controls.OKCancelPanel();
			this.SuspendLayout();
			// 
			// treeView
			// 
			this.treeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.treeView.ImageIndex = -1;
			this.treeView.IsAutoUpdate = false;
			this.treeView.IsMulSelect = false;
			this.treeView.Location = new System.Drawing.Point(2, 2);
			this.treeView.Name = "treeView";
			this.treeView.SelectedImageIndex = -1;
			this.treeView.SelectedNode = null;
			this.treeView.Size = new System.Drawing.Size(426, 300);
			this.treeView.TabIndex = 61;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label1.Location = new System.Drawing.Point(8, 312);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 17);
			this.label1.TabIndex = 63;
			this.label1.Text = "编码:";
			// 
			// codeText
			// 
			this.codeText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.codeText.Location = new System.Drawing.Point(48, 308);
			this.codeText.Name = "codeText";
			this.codeText.Size = new System.Drawing.Size(378, 21);
			this.codeText.TabIndex = 64;
			this.codeText.Text = "";
			// 
			// buttonPanel
			// 
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.Location = new System.Drawing.Point(0, 335);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(430, 36);
			this.buttonPanel.TabIndex = 62;
			// 
			// CodeForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(430, 371);
			this.Controls.Add(this.codeText);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonPanel);
			this.Controls.Add(this.treeView);
			this.Name = "CodeForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "编码窗口";
			this.ResumeLayout(false);

		}

		//[强]确定
		private void OnOk(object sender, EventArgs args) {
			// The typed text only gates this step; it is overwritten with the coder's generated
			// string before closing, so callers read the generated value through Code.
			if(Code.Length > 0 && coder != null) {
				codeText.Text = coder.GetNewCodeString(treeView.SelectedNode.Component as ICoderItem);
				DialogResult = DialogResult.OK;
			}
		}

		//[取消]取消
		private void OnCancel(object sender, EventArgs args) {
			DialogResult = DialogResult.Cancel;
		}

		//当前节点改变
		private void OnTreeNodeChanged(object sender, EventArgs args) {
			ICoderItem coderItem = treeView.SelectedNode.Component as ICoderItem;
			// Nodes without an ICoderItem clear the text, which means OK does nothing until a real
			// item is selected.
			if(coderItem == null) codeText.Text = "";
			else codeText.Text = coderItem.Code;
		}
	}
}
