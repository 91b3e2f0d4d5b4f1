/*
 * The application's main form. Designer code lays out a left outlook bar, a splitter, a filling
 * content panel and a status bar; Initialize then adds a tool bar and a main menu. A close by the
 * user only hides the window. The MainMenu and MainToolBar setters move items between strip
 * objects instead of replacing the strips, so the strips the form shows stay the same objects.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Wit.Services;

namespace Wit.Window.Controls
{
	/// <summary>
	/// Summary description for MainWindow.
	/// </summary>
	public class MainWindow : Form
	{
		private BaseMainMenu mainMenu;
        private BaseMainMenu oldmainMenu;
		private BaseToolBar toolBar;
        private BaseToolBar oldtoolBar;

		private BaseStatusBar stateBar;
		private Splitter splitter;
		private BaseOutlookBar outlookBar;
		private System.Windows.Forms.Panel mainPanel;
		
		private System.ComponentModel.Container components = null;
				
		public MainWindow()
		{			
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Initialize has to follow InitializeComponent, because it calls outlookBar, which
            // only exists once the designer code has run.
            Initialize();
            // Replaces the icon that the designer code loaded from the form's resources.
            Icon = new System.Drawing.Icon(ShellHelper.GetSysIcon());
        }

		public virtual void Initialize()
		{
			//load menu and toolbar
			toolBar = new BaseToolBar ();
			this.Controls.Add(this.toolBar);
            
			mainMenu = new BaseMainMenu ();
			this.Controls.Add(this.mainMenu);

            outlookBar.GetToolBar();
		}

		public BaseOutlookBar OutlookBar
		{
			get { return outlookBar; }
		}
		/// <summary>
		/// When disposing, child controls are disposed from last to first. Disposing a control takes
		/// it out of Controls, so the loop ends when the collection is empty.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			while(disposing && this.Controls.Count > 0)
			{
				this.Controls[this.Controls.Count - 1].Dispose();
			}

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
            this.stateBar = new Wit.Window.Controls.BaseStatusBar();
            this.outlookBar = new Wit.Window.Controls.BaseOutlookBar();
            this.splitter = new System.Windows.Forms.Splitter();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // stateBar
            // 
            this.stateBar.Location = new System.Drawing.Point(0, 513);
            this.stateBar.Name = "stateBar";
            this.stateBar.ShowTime = true;
            this.stateBar.Size = new System.Drawing.Size(704, 22);
            this.stateBar.TabIndex = 1;
            this.stateBar.Text = "stateBar";
            // 
            // outlookBar
            // 
            this.outlookBar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.outlookBar.ButtonHeight = 25;
            this.outlookBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.outlookBar.Location = new System.Drawing.Point(0, 0);
            this.outlookBar.Name = "outlookBar";
            this.outlookBar.SelectedBand = 0;
            this.outlookBar.Size = new System.Drawing.Size(120, 513);
            this.outlookBar.TabIndex = 2;
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(120, 0);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(2, 513);
            this.splitter.TabIndex = 3;
            this.splitter.TabStop = false;
            // 
            // mainPanel
            // 
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(122, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(582, 513);
            this.mainPanel.TabIndex = 4;
            // 
            // MainWindow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(704, 535);
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.outlookBar);
            this.Controls.Add(this.stateBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "主窗口";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainWindow_Closing);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		
		#endregion
		/// <summary>
		/// A user's close is cancelled, and the window is minimized and hidden instead; the form
		/// stays alive. Other reasons (application exit, shutdown) close it.
		/// </summary>
		private void MainWindow_Closing(object sender, FormClosingEventArgs e)
		{
			if (e.CloseReason != CloseReason.UserClosing)
				return;
			WindowState = FormWindowState.Minimized;
			this.Visible = false;
			e.Cancel=true;
		}
		
		public BaseMainMenu MainMenu
		{
			get
			{
				// Returns the strip the form displays, not the last value assigned.
				return mainMenu;
			}
			
			set
			{
                //first,put the  old mainmenu to oldmenu;
                int  c=mainMenu.Items.Count;
                // Each Owner assignment takes the item out of mainMenu.Items, so the loop always
                // reads Items[0] and uses a count taken beforehand. The items go to oldmainMenu,
                // the strip supplied by the previous set.
                for(int i=0;i<c;i++)
                    mainMenu.Items[0].Owner = oldmainMenu;

                //and put the new mainmenu to mainmeu
                c=value.Items.Count;
                // The new strip's items move onto mainMenu. The strip itself is kept in
                // oldmainMenu, so the next set returns these items to it.
                for(int i=0;i<c;i++)
                    value.Items[0].Owner = mainMenu;

                oldmainMenu = value;
			}
		}
		
		public Panel MainPanel
		{
			get
			{
				return mainPanel;
			}
		}

		public BaseStatusBar MainStatusBar
		{
			get
			{
				return stateBar;
			}
		}
		
		public BaseToolBar MainToolBar
		{
			get
			{
				return toolBar;
			}
			
			set
			{  
                //first,put the  old menu to oldmenu;
                    int  c=toolBar.Items.Count;
                    // Same item moving as in MainMenu, applied to the tool bar and oldtoolBar.
                    for(int i=0;i<c;i++)
                        toolBar.Items[0].Owner = oldtoolBar;
                //and put the new mainmenu to mainmeu
                c=value.Items.Count;
                for(int i=0;i<c;i++)
                    value.Items[0].Owner = toolBar;

                oldtoolBar = value;
			}
		}
		
}
  
}
