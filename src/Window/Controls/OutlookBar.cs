/*
 * A stacked-band navigation panel in which each band is a header button over an IconPanel, and
 * only the selected band is expanded. The expanded band gets the height left over after every
 * header is shown, stored in selectedBandHeight. RecalcLayout turns that value and the selected
 * index into each band's position and size. Initialize must be called for the layout to follow
 * later resizes, while AddBand and SelectBand re-run the layout themselves.
 */
using System.Windows.Forms;
using System.Drawing;
using System;

namespace Wit.Window.Controls
{

    /// <summary>
    /// OutlookBar
    /// </summary>
    public class OutlookBar : Panel
    {
        public SelectedBandButtonHandle SelectedBandButton;
        public SelectedIconButtonHandle SelectedIconButton;

        private int buttonHeight = 25;
        /// <summary>
        /// Band 0 is the expanded one until another band is selected.
        /// </summary>
        private int selectedBand = 0;
        private int selectedBandHeight = 0;

        public OutlookBar()
        {
        }

        //按钮高度
        public int ButtonHeight
        {
            get { return buttonHeight; }
            set { buttonHeight = value; }
        }

        //选中条
        public int SelectedBand
        {
            get 
            { 
                return selectedBand; 
            }
            set 
            { 
                SelectBand(value);
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {
            SizeChanged += new EventHandler(SizeChangedEvent);
        }

        /// <summary>
        /// 增加图形条
        /// </summary>
        /// <param name="caption">按钮标题</param>
        /// <param name="iconpanel">图形条内容</param>
        public void AddBand(string caption, IconPanel iconpanel)
        {
            // A new band's index is the current child count, so the bar must hold nothing but
            // bands for the indices to line up.
            int index = Controls.Count;
            BandPanel bandpanel = new BandPanel(this , index , caption , iconpanel);
            Controls.Add(bandpanel);
            // 选中条的高度随条数变化
            SizeChangedEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// 选择图形条
        /// </summary>
        /// <param name="index"></param>
        public void SelectBand(int index)
        {
            // Reselecting the current band does nothing. The index is not range-checked; an index
            // past the last band leaves every band collapsed to its header.
            if (index != selectedBand)
            {
                selectedBand = index;
                ReLayout();
            }
        }

        private void SizeChangedEvent(object sender, EventArgs e)
        {
            // Spare height for the open band: 300 pixels with 3 headers of 25 leaves 225.
            selectedBandHeight = this.ClientRectangle.Height - Controls.Count * buttonHeight;
            ReLayout();
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void ReLayout()
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                BandPanel band = Controls[i] as BandPanel;
                RecalcLayout(band);
                // Only the open band re-centres its icons.
                if (band.Index == selectedBand)
                    band.ReLayout();
            }
        }

        /// <summary>
        /// 重新计算坐标
        /// </summary>
        /// <param name="bandPanel"></param>
        private void RecalcLayout(BandPanel bandPanel)
        {
            int index = bandPanel.Index;

            int y = 0;

            // Bands up to the selected one sit right after the headers above them, and later bands
            // are pushed down by the open area. With 300 pixels, 3 bands and band 1 selected: band
            // 0 is at y 0 and 25 high, band 1 is at y 25 and 250 high, and band 2 is at y 275 and
            // 25 high.
            if (index <= selectedBand)
                y = buttonHeight * index;
            else
                y = buttonHeight * index + selectedBandHeight;

            int height =
                 (selectedBand == index) ? selectedBandHeight + buttonHeight : buttonHeight;

            bandPanel.Location = new Point(0, y);
            bandPanel.Size = new Size(ClientRectangle.Width, height);
        }

        internal void FireSelectedBandButton(object sender)
        {
            // Raises the public delegate only when a handler is attached, and passes the sender on
            // unchanged.
            if (SelectedBandButton != null)
                SelectedBandButton(sender);
        }

        internal void FireSelectedIconButton(object sender)
        {
            if (SelectedIconButton != null)
                SelectedIconButton(sender);
        }
    }

    /// <summary>
    /// 图形条
    /// </summary>
    class BandPanel : Panel
    {
        private OutlookBar outlookbar;
        private int index;

        public BandPanel(OutlookBar outlookbar,int index,string caption,IconPanel iconpanel)
        {
            this.index = index;
            this.outlookbar = outlookbar;

            //生成顶部按钮
            BandButton button = new BandButton(outlookbar,index , caption);
            button.Dock = DockStyle.Top;

            //放置图形区
            iconpanel.Dock = DockStyle.Fill;
            // The fill panel is added before the header; WinForms docks the later-added child
            // first, so the button takes the top strip and the icons fill the rest.
            Controls.AddRange(new Control[] { iconpanel,button });
        }

        public int Index
        {
            get { return index; }
        }

        public void ReLayout()
        {
            foreach (Control c in Controls)
            {
                // Only IconPanel children are re-centred; the header button is left alone.
                if (c is IconPanel)
                {
                    (c as IconPanel).ReLayout();
                }
            }
        }
    }

    /// <summary>
    /// 图形条按钮
    /// </summary>
    class BandButton : Button
    {
        private int index;
        private OutlookBar outlookbar;

        public BandButton( OutlookBar outlookbar ,int index,string caption)
        {
            this.outlookbar = outlookbar;
            this.index = index;
            this.Text = caption;
            this.Height = 25;

            FlatStyle = FlatStyle.Standard;
            BackColor = Color.White;
            // A click makes the owning bar select this button's band.
            Click += new EventHandler(SelectBand);
        }

        private void SelectBand(object sender, EventArgs e)
        {
            outlookbar.SelectBand(index);
        }
    }

}
