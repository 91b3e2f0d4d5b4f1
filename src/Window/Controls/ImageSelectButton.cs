/*
 * A button that lets the user pick an image from a directory. When no panel is open, a click
 * creates an ImageLayOutPanel just below the button in the same parent. It fills the panel with
 * thumbnails of the files that pass the extension filter and the optional exact-size check, then
 * gives the panel focus. Clicking a thumbnail copies that image, its file name and its full path
 * back to the button and disposes the panel, and losing focus disposes it too. The open flag, set
 * here and cleared by the panel, keeps a second click from stacking another panel while one is
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace Wit.Window.Controls
{
    public class ImageSelectButton:Button
    {
        #region UIData
        private string imageName;
        private string imageFilter;
        private Image fillImage;
        private ImageLayOutPanel imagePanel;
        #endregion
        #region AttrInterface
        private string imagePath;
        private Size imageSize;
        private string imageFullName;
        private Size panelSize;
        private Size listImageSize;
        public string ImageName
        {
            set
            {
                if (value != null)
                {

                    imageName = value;

                    // The path is joined with a backslash and then every backslash is turned into
                    // the platform separator, so ImagePath "img" and name "a.gif" give "img/a.gif"
                    // on Unix. After a pick, p_Click sets FillImage and then this property, so
                    // Image ends up as a new Bitmap read from the file. A null name is ignored and
                    // keeps the current name and image.
                    Image = new Bitmap((ImagePath + "\\" + imageName).Replace('\\', Path.DirectorySeparatorChar));
                }
            }
            get
            {
                return imageName;
            }
        }
        public string ImagePath
        {
            set
            {
                imagePath = value;
            }
            get
            {
                return imagePath;
            }
        }
        /// <summary>
        /// A size of (0,0) turns off the size check. Any other size lists only images of exactly
        /// that size.
        /// </summary>
        public Size ImageSize
        {
            set
            {
                imageSize = value;
            }
            get
            {
                return imageSize;
            }
        }
        /// <summary>
        /// Comma-separated patterns of the form "*.ext", compared exactly without trimming, so
        /// "*.gif, *.jpg" never matches a jpg because its second entry is " *.jpg".
        /// </summary>
        public string ImageFilter
        {
            get
            {
                return imageFilter;
            }
            set
            {
                imageFilter = value;
            }
        }
        public Image FillImage
        {
            set
            {
                fillImage = value;
                // Setting this also changes the image shown on the button.
                Image = value;
            }
            get
            {
                return fillImage;
            }
        }
        public string ImageFullName
        {
            set
            {
                imageFullName = value;
            }
            get
            {
                return imageFullName;
            }
        }
        /// <summary>
        /// Size applied to the panel, replacing the 140×150 the panel sets for itself.
        /// </summary>
        public Size PanelSize
        {
            set
            {
                panelSize = value;
            }
            get
            {
                return panelSize;
            }
        }
        /// <summary>
        /// Size of each thumbnail box. Images are stretched to fit it.
        /// </summary>
        public Size ListImageSize
        {
            set
            {
                listImageSize = value;
            }
            get
            {
                return listImageSize;
            }
        }
        #endregion
        #region Construct
        /// <summary>
        /// Defaults are a 50×50 button, 16×16 thumbnails, a 120×150 panel and a gif/jpg filter.
        /// ImageSize stays (0,0), so images of any size are listed.
        /// </summary>
        public ImageSelectButton()
            : base()
        {
            FlatStyle = FlatStyle.Flat;
            Text = "";
            this.Size = new Size(50, 50);
            ListImageSize = new Size(16, 16);
            PanelSize = new Size(120, 150);
            imageFilter = "*.gif,*.jpg";
        }
        #endregion
        /// <summary>
        /// True while a panel is shown. The panel clears it when an image is picked or when the
        /// panel loses focus.
        /// </summary>
        public bool open { get; set; }
        protected override void OnClick(EventArgs e)
        {

            if (open==false)
            {
                imagePanel = new ImageLayOutPanel(this);
                // The panel is placed directly under the button in parent coordinates, because it
                // is added to the button's parent and not to the button.
                imagePanel.Location = new Point(this.Location.X, this.Location.Y + this.Height);
                imagePanel.Size = PanelSize;
                imagePanel.ImgWidth = ListImageSize.Width;
                imagePanel.ImgHeight = ListImageSize.Height;
                // Thumbnails are loaded before the panel is added and shown.
                LoadPics();
                Parent.Controls.Add(imagePanel);
                imagePanel.Show();
                // Focus is needed so that clicking elsewhere raises the panel's OnLostFocus, which
                // closes it.
                imagePanel.Focus();
                open =true;
            }

        }
        private void LoadPics()
        {
            // Only files directly inside ImagePath are read, not those in subfolders.
            List<string> FileCollection = Directory.GetFiles(ImagePath).ToList<string>();
            // An empty directory returns before Draw, leaving the panel blank.
            if (FileCollection.Count < 1) return;

            for (int i = 0; i < FileCollection.Count; i++)
            {
                // Extension from the last dot, e.g. "C:\img\a.jpg" gives "*.jpg", and a name
                // without one gives "*". The comparison is case-sensitive, so "A.JPG" does not
                // match "*.jpg".
                string pattern = "*" + Path.GetExtension(FileCollection[i]);
                // A null or empty filter lists every file in the directory that opens as a Bitmap.
                if (ImageFilter == null || ImageFilter == "")
                {
                    FileInfo fi = new FileInfo(FileCollection[i]);
                    string name = fi.Name;
                    Item p = new Item();
                    Bitmap bitmap;
                    // Files the Bitmap constructor rejects with ArgumentException, such as
                    // non-image files, are skipped in the unfiltered case.
                    try { bitmap = new Bitmap(FileCollection[i]); }
                    catch (ArgumentException) { continue; }
                    if (ImageSize == new Size(0, 0))
                    {
                        p.Pic = bitmap;
                        p.Text = name;
                        p.Path = FileCollection[i];
                        p.strMsg1 = name;
                        p.strMsg2 = "NONE";
                        imagePanel.AddItem(p);
                    }
                    else
                    {
                        // Images of another size are disposed and not listed, so ImageSize 16×16
                        // drops a 32×32 file.
                        if (bitmap.Size == ImageSize)
                        {
                            p.Pic = bitmap;
                            p.Text = name;
                            p.Path = FileCollection[i];
                            p.strMsg1 = name;
                            p.strMsg2 = "NONE";
                            imagePanel.AddItem(p);
                        }
                        else bitmap.Dispose();
                    }
                }
                else
                {
                    string[] ImageTypes = ImageFilter.Split(',');
                    // Counts the filter entries equal to the file's pattern. With filter
                    // "*.gif,*.jpg", the file "logo.jpg" gives pattern "*.jpg" and k = 1.
                    int k = ImageTypes.Where(s => s == pattern).Count();
                    if (k != 0)//如果匹配
                    {
                        FileInfo fi = new FileInfo(FileCollection[i]);
                        string name = fi.Name;
                        Item p = new Item();
                        Bitmap bitmap = new Bitmap(FileCollection[i]);
                        if (ImageSize == new Size(0, 0))
                        {
                            p.Pic = bitmap;
                            p.Text = name;
                            p.Path = FileCollection[i];
                            p.strMsg1 = name;
                            p.strMsg2 = "NONE";
                            imagePanel.AddItem(p);
                        }
                        else
                        {
                            if (bitmap.Size == ImageSize)
                            {
                                p.Pic = bitmap;
                                p.Text = name;
                                p.Path = FileCollection[i];
                                p.strMsg1 = name;
                                p.strMsg2 = "NONE";
                                imagePanel.AddItem(p);
                            }
                            else bitmap.Dispose();
                        }
                    }
                }
            }
            // Picture boxes are built only after every matching item has been added.
            imagePanel.Draw();
        }
    }
    /// <summary>
    /// Scrolling flow panel of thumbnails for an ImageSelectButton. Items are collected with
    /// AddItem, turned into picture boxes by Draw, and a click writes the chosen item back to the
    /// owning button.
    /// </summary>
    public class ImageLayOutPanel : FlowLayoutPanel
    {
        private List<Item> data = new List<Item>();
        /// <summary>
        /// Index of the most recently clicked thumbnail, parsed from the picture box name.
        /// </summary>
        public int CurrentImg = 0;
        /// <summary>
        /// Kept in step with the list by AddItem and RemoveItem.
        /// </summary>
        public int Count = 0;
        public int ImgWidth = 20;
        public int ImgHeight = 20;
        private ToolTip toolTip = new ToolTip();
        public ImageLayOutPanel(ImageSelectButton btn)
        {
            this.btn = btn;
            Width = 140;
            Height = 150;
            AutoScroll = true;
        }
        public Item GetItem(int index)
        {
            Item p = new Item();
            // An index at or past the end, or an empty list, returns a new blank Item instead of
            // an entry.
            if (index >= data.Count || data.Count < 1)
                return p;
            p = data[index];
            return p;
        }
        public Item GetCurrentItem()
        {
            Item p = new Item();
            // An empty list returns a blank Item, otherwise the entry at CurrentImg.
            if (data.Count < 1)
                return p;
            p = data[CurrentImg];
            return p;
        }
        public bool AddItem(Item item)
        {
            data.Add(item);
            Count++;
            return true;
        }
        protected override void OnLostFocus(EventArgs e)
        {
            btn.open = false;
            // The flag is cleared before disposing, so the next click on the button builds a fresh
            // panel. A panel that is being disposed also loses focus, and is not disposed again.
            if (!Disposing) Dispose();
        }
        public bool RemoveItem(int index)
        {
            // An index outside the list returns false and leaves Count unchanged.
            try
            {
                data.RemoveAt(index);
                Count--;
            }
            catch
            {
                return false;
            }
            return true;
        }
        public void Draw()
        {
            // Each call adds one picture box per item, so a panel is drawn once after loading.
            for (int i = 0; i < data.Count; i++)
            {
                PictureBox p = new PictureBox();
                p.Width = ImgWidth;
                p.Height = ImgHeight;
                p.Image = data[i].Pic;
                p.Tag = data[i];
                // The box name holds its list index, for example "2" for the third item, which
                // p_Click parses back to find the item.
                p.Name = i.ToString();
                p.BorderStyle = BorderStyle.FixedSingle;
                // StretchImage scales every picture to ImgWidth by ImgHeight whatever its real
                // size.
                p.SizeMode = PictureBoxSizeMode.StretchImage;
                toolTip.SetToolTip(p, data[i].Text);
                Controls.Add(p);
                p.Click += new EventHandler(p_Click);
            }
        }

        public ImageSelectButton btn { get; set; }

        void p_Click(object sender, EventArgs e)
        {
            CurrentImg = Convert.ToInt32((sender as PictureBox).Name);
            // FillImage is set before ImageName, so the image finally shown is the one ImageName
            // loads from ImagePath and the item's file name.
            btn.FillImage = data[CurrentImg].Pic;
            btn.ImageName = data[CurrentImg].Text;
            btn.ImageFullName = data[CurrentImg].Path;
            // The flag is cleared before disposing, so the next click on the button builds a fresh
            // panel.
            btn.open = false;
            Dispose();
        }
    
    }
}
