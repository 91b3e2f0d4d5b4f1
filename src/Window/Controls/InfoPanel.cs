/*
 * Header strip that shows who is logged in and lets the user switch between open modules. viewCmb
 * mirrors the module list of the Desktop singleton: added modules are appended, closed ones
 * removed and the active one selected. Picking an entry, or pressing the previous, next or close
 * button, calls back into Desktop. WitSession login and logout events replace the user label text.
 * The combo is owner-drawn, with a module icon beside each item's text. The panel's background is
 * painted through DrawingControl.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace Wit.Window.Controls
{
	/// <summary> 
	/// 消息面板
	/// </summary>
	public class InfoPanel : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Label userLabel;
		private System.Windows.Forms.ComboBox viewCmb;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Button preButton;

        /// <summary>
        /// Shown at startup and after every logout. It is static, so all instances share it.
        /// </summary>
        private static System.String unloginStr = "欢迎您的使用！";

        private System.String _urlInfor = "默认窗口";
		private Image image;
		private StringFormat contentFormat;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		public InfoPanel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		    // Set after InitializeComponent, so it replaces the designer's RoyalBlue. OnPaint
		    // draws the real background.
		    this.BackColor  = Color.Transparent;

			viewCmb.DrawMode = DrawMode.OwnerDrawFixed;
			contentFormat = new StringFormat();
			contentFormat.LineAlignment = StringAlignment.Center;

			// May be null, and viewCmb_DrawItem then draws text only.
			image = Wit.Services.ServiceManager.ResourceService.GetImage("module.gif");

            userLabel.Text = unloginStr;

		    // These subscriptions go to long-lived singletons; Dispose removes them.
		    WitSession.Instance.SessionLogined += new SessionLoginedHandle(OnSessionLogined);

		    WitSession.Instance.SessionLogouted += new SessionLogoutedHandle(OnSessionLogouted);

 		    Desktop.Instance.AddModuleEvent +=new AddModuleHandle(OnAddModuleEvent);

		    Desktop.Instance.ActiveModuleEvent +=new ActiveModuleHandle(OnActiveModuleEvent);	

		    Desktop.Instance.CloseModuleEvent +=new CloseModuleHandle(OnCloseModuleEvent);

		
		    if (viewCmb.Items.Count > 0) 
		    {
		   	    viewCmb.SelectedIndex = 0;
		    }
		}

		public void OnAddModuleEvent(Wit.Modules.Module module)
		{
			 viewCmb.Items.Add(module);
		}

		public void OnActiveModuleEvent(Wit.Modules.Module module)
		{
			// Setting SelectedItem raises SelectedIndexChanged, which calls OpenModule. The check
			// stops that chain when the module is already selected.
			if (viewCmb.SelectedItem != module)
		          viewCmb.SelectedItem = module;	
		}

		public void OnCloseModuleEvent(Wit.Modules.Module module)
		{
			viewCmb.Items.Remove(module);
		}

        #region 组件设计器生成的代码
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
                // Each handler removed here matches a subscription made in the constructor.
                WitSession.Instance.SessionLogined -= new SessionLoginedHandle(OnSessionLogined);
                WitSession.Instance.SessionLogouted -= new SessionLogoutedHandle(OnSessionLogouted);
                Desktop.Instance.AddModuleEvent -= new AddModuleHandle(OnAddModuleEvent);
                Desktop.Instance.ActiveModuleEvent -= new ActiveModuleHandle(OnActiveModuleEvent);
                Desktop.Instance.CloseModuleEvent -= new CloseModuleHandle(OnCloseModuleEvent);
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoPanel));
			this.userLabel = new System.Windows.Forms.Label();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.nextButton = new System.Windows.Forms.Button();
			this.preButton = new System.Windows.Forms.Button();
			this.closeButton = new System.Windows.Forms.Button();
			this.viewCmb = new System.Windows.Forms.ComboBox();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// userLabel
			// 
			this.userLabel.AutoSize = true;
			this.userLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.userLabel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.userLabel.ForeColor = System.Drawing.Color.DarkBlue;
			this.userLabel.Location = new System.Drawing.Point(10, 8);
			this.userLabel.Name = "userLabel";
			this.userLabel.Size = new System.Drawing.Size(96, 12);
			this.userLabel.TabIndex = 0;
			this.userLabel.Text = "需要显示的信息";
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.nextButton);
			this.buttonPanel.Controls.Add(this.preButton);
			this.buttonPanel.Controls.Add(this.closeButton);
			this.buttonPanel.Controls.Add(this.viewCmb);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonPanel.Location = new System.Drawing.Point(238, 0);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(276, 28);
			this.buttonPanel.TabIndex = 3;
			// 
			// nextButton
			// 
			this.nextButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.nextButton.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.nextButton.Image = ((System.Drawing.Image)(resources.GetObject("nextButton.Image")));
			this.nextButton.Location = new System.Drawing.Point(214, 3);
			this.nextButton.Name = "nextButton";
			this.nextButton.Size = new System.Drawing.Size(20, 21);
			this.nextButton.TabIndex = 6;
			this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
			// 
			// preButton
			// 
			this.preButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.preButton.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.preButton.Image = ((System.Drawing.Image)(resources.GetObject("preButton.Image")));
			this.preButton.Location = new System.Drawing.Point(187, 3);
			this.preButton.Name = "preButton";
			this.preButton.Size = new System.Drawing.Size(20, 21);
			this.preButton.TabIndex = 5;
			this.preButton.Click += new System.EventHandler(this.preButton_Click);
			// 
			// closeButton
			// 
			this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.closeButton.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.closeButton.Image = ((System.Drawing.Image)(resources.GetObject("closeButton.Image")));
			this.closeButton.Location = new System.Drawing.Point(241, 3);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(20, 21);
			this.closeButton.TabIndex = 4;
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// viewCmb
			// 
			this.viewCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.viewCmb.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.viewCmb.Location = new System.Drawing.Point(0, 3);
			this.viewCmb.Name = "viewCmb";
			this.viewCmb.Size = new System.Drawing.Size(180, 20);
			this.viewCmb.TabIndex = 3;
			this.viewCmb.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.viewCmb_DrawItem);
			this.viewCmb.SelectedIndexChanged += new System.EventHandler(this.viewCmb_SelectedIndexChanged);
			// 
			// InfoPanel
			// 
			this.BackColor = System.Drawing.Color.RoyalBlue;
			this.Controls.Add(this.buttonPanel);
			this.Controls.Add(this.userLabel);
			this.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.ForeColor = System.Drawing.Color.White;
			this.Name = "InfoPanel";
			this.Size = new System.Drawing.Size(514, 28);
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void closeButton_Click(object sender, EventArgs e)
		{
			// With nothing selected there is nothing to close.
			if (viewCmb.SelectedItem==null)return;
			Desktop.Instance.CloseModule((Wit.Modules.Module)viewCmb.SelectedItem);
		}

		private void viewCmb_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Raised both by user choices and by changes made in OnActiveModuleEvent, so every
			// change of selection ends in an OpenModule call.
			Desktop.Instance.OpenModule((Wit.Modules.Module)viewCmb.SelectedItem);
		}

		private void OnSessionLogined()
		{
			// The label reads user, role and group joined by "/".
			userLabel.Text = WitSession.Instance.CurrentUser.UserName + "/" + WitSession.Instance.CurrentRole.Name + "/" + WitSession.Instance.CurrentGroup.Name;
		}

		private void OnSessionLogouted()
		{
			userLabel.Text = unloginStr;
		}

		private void preButton_Click(object sender, EventArgs e)
		{
			// The combo is not changed here. It moves only through the Desktop events it listens
			// to.
			Desktop.Instance.OpenModule(Desktop.Instance.PreviewModule);
		}

		private void nextButton_Click(object sender, EventArgs e)
		{
			Desktop.Instance.OpenModule(Desktop.Instance.NextModule);
		}

		private void viewCmb_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();

			// An index of -1 means no item, so only the background is drawn.
			if (e.Index == -1)return;
			Rectangle itemRect = e.Bounds;
			if (image != null)
			{
				//Graphics.DrawImage 的宽高是一个缩放的概念
				e.Graphics.DrawImage(image,itemRect.X+2,itemRect.Y+ (itemRect.Height-(image.Height))/2,image.Width,image.Height);

				// Text starts after the icon plus a 2-pixel gap, so with an icon 16 wide the text
				// moves 18 pixels right.
				itemRect.Offset(image.Width+2,0);

			}
			Brush brush =null;
			// Plain items, the edit area and the selected index use the combo's text color. Any
			// other state, such as a highlighted row in the list, uses white.
			if(e.State == DrawItemState.None || (e.State == (DrawItemState.ComboBoxEdit)) || viewCmb.SelectedIndex == e.Index)
				brush = new SolidBrush(viewCmb.ForeColor);
			else
				brush = new SolidBrush(Color.White);
			e.Graphics.DrawString(viewCmb.Items[e.Index].ToString(),viewCmb.Font,brush,itemRect,contentFormat);
			// A new brush is made for each item drawn and disposed here.
			brush.Dispose();
			e.DrawFocusRectangle();

		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			
			// Painted after base.OnPaint, so it covers what the base drew. The child controls
			// paint themselves on top.
			DrawingControl.DrawBackGround(e.Graphics,this.ClientRectangle);
		}
	}//end class
}
