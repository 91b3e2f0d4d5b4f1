/*
 * Builds a 430 by 36 panel with two right-anchored buttons and exposes them. It sets no click
 * handler or dialog result, so the owner must wire both.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Wit.Window.Controls
{
    /// <summary>
    /// 底部的确定、取消按钮面板，按钮靠右
    /// </summary>
    public class OKCancelPanel : Panel
    {
        private Button okButton = new Button();
        private Button cancelButton = new Button();

        public OKCancelPanel()
        {
            okButton.Text = "确定";
            okButton.Size = new Size(68, 26);
            okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cancelButton.Text = "取消";
            cancelButton.Size = new Size(68, 26);
            cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Size = new Size(430, 36);
            // The positions come from the initial width: OK sits at 274 and Cancel at 350, 8
            // pixels apart. The right anchors keep those gaps to the right edge when the panel is
            // resized.
            okButton.Location = new Point(Width - 156, 5);
            cancelButton.Location = new Point(Width - 80, 5);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
        }

        public Button OkButton
        {
            get { return okButton; }
        }

        public Button CancelButton
        {
            get { return cancelButton; }
        }
    }
}
