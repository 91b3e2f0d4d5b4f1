/*
 * A tab control that opens one tab per component, fills each new tab with the property form the
 * component service supplies, and closes those tabs by method or from a right-click menu.
 * AddComponent, RemoveComponent and ExistComponent all find a component's tab by scanning the
 * pages for one whose Component compares equal to it. Initialize must run after construction: it
 * builds the close and close-all menu and hooks MouseDown, which decides on each right click
 * whether that menu is shown.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using Wit.Services;

namespace Wit.Window.Controls
{
	/// <summary>
	/// 基本TabPage
	/// OpenTabPage Add Component, closeTabPage Button
	/// </summary>
	public class BaseTabPage : TabControl
	{
		/// <summary>
		/// BaseTabPage() Construct
		/// </summary>
		public BaseTabPage() { }

		/// <summary>
		/// Be used after Constructer.
		/// </summary>
		public virtual void Initialize()
		{
			ResourceService rs = ServiceManager.ResourceService;
			this.HotTrack = true;
			this.ShowToolTips = true;

			this.ImageList = rs.ImageList;

			this.pageContextMenu = new ContextMenuStrip();
			this.pageContextMenu.Items.AddRange(new ToolStripItem[] {
                     new BaseMenuItem("关闭(&E)", "关闭", rs.GetImage("exit.gif"), Keys.None, new EventHandler(this.CloseTabPageEvent)),
                     new BaseMenuItem("全部关闭(&E)", "全部关闭", null, Keys.None, new EventHandler(this.CloseAllTabPageEvent))
                 });

			// Without this handler the menu is never attached to the control, so the right-click
			// menu appears only after Initialize has been called.
			this.MouseDown += new MouseEventHandler(OnMouseDown);
		}

		/// <summary>
		/// Return SelectedTabPage
		/// </summary>
		public TabPage SelectedTabPage
		{
			get { return SelectedTab as TabPage; }
		}

		#region Private Field

		private ContextMenuStrip pageContextMenu = null;
		private bool isShowContextMenu = true;

		/// <summary>
		/// TabPage Context Menu
		/// </summary>
		public ContextMenuStrip TabPageContextMenu
		{
			get { return pageContextMenu; }
			set { pageContextMenu = value; }
		}

		/// <summary>
		/// 是否只允许显示基本Menu
		/// </summary>
		public bool IsShowContextMenu
		{
			get { return isShowContextMenu; }
			set { isShowContextMenu = value; }
		}

		#endregion

		#region 基本属性的加载与关闭操作

		/// <summary>
		/// Add Component 
		/// </summary>
		/// <param name="component"></param>
		public virtual void AddComponent(IComponent component)
		{
			TabPage tabPage = ExistComponent(component);
			if (tabPage == null)
			{
				tabPage = new TabPage(component);
				ComponentForm form = ServiceManager.ComponentService.GetPropertyForm(component);
				// With no form for the component, nothing is added or selected.
				if (form == null) return;
				form.SetComponent(component);
				form.SetParent(tabPage);

				this.Controls.Add(tabPage);
			}

			this.SelectedTab = tabPage; //显示当前
		}

		/// <summary>
		/// Remove Component 
		/// </summary>
		/// <param name="component"></param>
		public virtual void RemoveComponent(IComponent component)
		{
			TabPage tabPage = ExistComponent(component);
			if (tabPage != null) this.Controls.Remove(tabPage);
		}

		/// <summary>
		/// close all component window page.
		/// </summary>
		public virtual void ClearComponent()
		{
			// Iterates over a copy so pages can be removed from Controls during the loop; pages
			// without a component are kept.
			foreach (TabPage page in new ArrayList(this.Controls))
			{
				if (page.Component != null) this.Controls.Remove(page);
			}
		}

		/// <summary>
		/// return the page when the component exist
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		protected virtual TabPage ExistComponent(IComponent component)
		{
			foreach (TabPage page in this.Controls)
			{
				// Matching is by CompareTo rather than by reference, and the first match wins.
				if (page.Component != null && page.Component.CompareTo(component) == 0)
					return page;
			}
			return null;
		}

		private void CloseTabPageEvent(Object sender, EventArgs args)
		{
			// Removes whichever tab is selected; OnMouseDown offers the menu only when that tab
			// holds a component.
			this.Controls.Remove(SelectedTab);
		}

		private void CloseAllTabPageEvent(Object sender, EventArgs args)
		{
			this.ClearComponent();
		}
		#endregion

		protected virtual void OnMouseDown(Object sender, MouseEventArgs e)
		{
			if (IsShowContextMenu && e.Button == MouseButtons.Right)
			{
				// The menu acts on the selected tab, not the one under the cursor; setting
				// ContextMenuStrip to null means no menu shows when no component tab is selected.
				if (this.SelectedTabPage != null && this.SelectedTabPage.Component != null)
					this.ContextMenuStrip = TabPageContextMenu;
				else this.ContextMenuStrip = null;
			}
		}
	}
}
