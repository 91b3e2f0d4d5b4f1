/*
 * A paging strip with first, previous, next and last links around a page label that starts as 1/1.
 * The controls are internal and this class handles no events itself, so link clicks and label
 * updates are left to other code in the assembly.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace Wit.Window.Controls.DataViews {
    public class PageHeadPanel : System.Windows.Forms.UserControl {

        private System.ComponentModel.Container components = null;
        internal System.Windows.Forms.LinkLabel preLink;
        internal System.Windows.Forms.LinkLabel nextLink;
        internal System.Windows.Forms.LinkLabel firstLink;
        internal System.Windows.Forms.Label pageLabel;
        internal System.Windows.Forms.LinkLabel lastLink;

        public PageHeadPanel() {
            InitializeComponent();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            preLink = new System.Windows.Forms.LinkLabel();
            nextLink = new System.Windows.Forms.LinkLabel();
            firstLink = new System.Windows.Forms.LinkLabel();
            pageLabel = new System.Windows.Forms.Label();
            lastLink = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // preLink
            // 
            preLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            preLink.AutoSize = true;
            preLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            preLink.LinkColor = System.Drawing.Color.White;
            preLink.Location = new System.Drawing.Point(42, 2);
            preLink.Name = "preLink";
            preLink.Size = new System.Drawing.Size(29, 17);
            preLink.TabIndex = 0;
            preLink.TabStop = true;
            preLink.Text = "前页";
            // 
            // nextLink
            // 
            nextLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            nextLink.AutoSize = true;
            nextLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            nextLink.LinkColor = System.Drawing.Color.White;
            nextLink.Location = new System.Drawing.Point(132, 2);
            nextLink.Name = "nextLink";
            nextLink.Size = new System.Drawing.Size(29, 17);
            nextLink.TabIndex = 1;
            nextLink.TabStop = true;
            nextLink.Text = "后页";
            // 
            // firstLink
            // 
            firstLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            firstLink.AutoSize = true;
            firstLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            firstLink.LinkColor = System.Drawing.Color.White;
            firstLink.Location = new System.Drawing.Point(8, 2);
            firstLink.Name = "firstLink";
            firstLink.Size = new System.Drawing.Size(29, 17);
            firstLink.TabIndex = 2;
            firstLink.TabStop = true;
            firstLink.Text = "首页";
            // 
            // pageLabel
            // 
            pageLabel.ForeColor = System.Drawing.Color.White;
            pageLabel.Location = new System.Drawing.Point(78, 2);
            pageLabel.Name = "pageLabel";
            pageLabel.Size = new System.Drawing.Size(48, 17);
            pageLabel.TabIndex = 4;
            pageLabel.Text = "1/1";
            pageLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lastLink
            // 
            lastLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            lastLink.AutoSize = true;
            lastLink.BackColor = System.Drawing.SystemColors.ActiveCaption;
            lastLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            lastLink.LinkColor = System.Drawing.Color.White;
            lastLink.Location = new System.Drawing.Point(168, 2);
            lastLink.Name = "lastLink";
            lastLink.Size = new System.Drawing.Size(29, 17);
            lastLink.TabIndex = 3;
            lastLink.TabStop = true;
            lastLink.Text = "末页";
            // 
            // PageHeadPanel
            // 
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.Controls.Add(pageLabel);
            this.Controls.Add(lastLink);
            this.Controls.Add(firstLink);
            this.Controls.Add(nextLink);
            this.Controls.Add(preLink);
            this.Name = "PageHeadPanel";
            this.Size = new System.Drawing.Size(200, 16);
            this.ResumeLayout(false);
        }
    }
}
