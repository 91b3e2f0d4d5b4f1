/*
 * Loads image files for the UI and keeps them in one shared ImageList, handing out stable indexes
 * keyed by lowercased file name. Component images take two lookups. First, the component's type
 * name is mapped to an image file name through the component service. Then that file name is
 * mapped to its index. Both maps are caches that grow until UnloadService clears them, after which
 * indexes restart at zero.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Wit.Services
{
    /// <summary>
    /// 资源服务
    /// </summary>
    public class ResourceService : AbstractService
    {
        /// <summary>
        /// 返回图片管理
        /// </summary>
        public ImageList ImageList
        {
            get
            {
                if (imagelist == null)
                    imagelist = new ImageList();
                return imagelist;
            }
        }

        public string ImagesPath
        {
            get
            {
                if (String.IsNullOrEmpty(imagesPath))
                    imagesPath = ShellHelper.GetAssemblyPath() + "images\\";
                return imagesPath;
            }
            set { imagesPath = value; }
        }
        /// <summary>
        /// 返回或设置默认图片文件名
        /// </summary>
        public string DefaultImage
        {
            get
            {
                return defaultImage;
            }
            set
            {
                defaultImage = value;
            }
        }
        public override void UnloadService()
        {
            // All three are cleared together so the caches stay consistent; an index left in
            // imageOrders after the list is emptied would point past its end.
            imagelist.Images.Clear();
            imageOrders.Clear();
            componentImages.Clear();
            base.UnloadService();
        }

        /// <summary>
        /// A file that cannot be loaded falls back to DefaultImage under ImagesPath; if that also
        /// fails, the exception from the fallback reaches the caller.
        /// </summary>
        public Image GetImage(string fileName)
        {
            try
            {
                //如果包含:表示可能是绝对路径
                if (fileName.IndexOf(":") > 0)
                    return Image.FromFile(fileName);
                // Relative names are appended to ImagesPath, and the whole joined path has its
                // backslashes turned into the platform separator.
                return Image.FromFile((ImagesPath + fileName).Replace('\\', System.IO.Path.DirectorySeparatorChar));
            }
            catch
            {
                return Image.FromFile((ImagesPath + DefaultImage).Replace('\\', System.IO.Path.DirectorySeparatorChar));
            }
        }
        /// <summary>
        /// 通过图片文件名取得当前图片管理中的图片索引号，如果没有当前图片，将图片加入管理
        /// </summary>
        /// <param name="image">图片文件名</param>
        /// <returns>图片管理中的图片索引号</returns>
        public int GetImageIndex(string image)
        {
            // Lowercasing makes the cache case-insensitive, so "A.gif" and "a.gif" share one
            // entry; the lowercased name is also the one loaded from disk.
            image = image.ToLower();
            if (!imageOrders.ContainsKey(image))
            {
                imagelist.Images.Add(GetImage(image));
                // The new image is last in the list, so its index is Count - 1: the first image
                // added to an empty list gets 0, the next gets 1.
                imageOrders.Add(image, imagelist.Images.Count - 1);
            }
            return imageOrders[image];
        }
        /// <summary>
        /// 取得某个组件对应的图标
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public Image GetComponentImage(IComponent component)
        {
            // A null component gets the default image straight from disk; it is not added to the
            // ImageList.
            if (component == null)
                return GetImage(DefaultImage);
            return GetComponentImage(ShellHelper.GetComponentType(component));
        }
        /// <summary>
        /// Fills the same type-to-file cache as GetComponentImage but neither loads the image nor
        /// takes the lock.
        /// </summary>
        public string GetComponentImagePath(string component)
        {
            if (!componentImages.ContainsKey(component))
                componentImages.Add(component, ServiceManager.ComponentService.GetImage(component).ToLower());
            return ImagesPath + componentImages[component];
        }
        public Image GetComponentImage(string component)
        {
            // Among callers of this method, the lock covers both cache checks and the add, so two
            // threads cannot add the same image twice or record mismatched indexes.
            lock (imagelist)
            {
                string name = null;

                //根据组件名称从组件管理那里取得对应的图标路径
                if (!componentImages.ContainsKey(component))
                {
                    ComponentService cs = ServiceManager.ComponentService;
                    name = cs.GetImage(component).ToLower();
                    componentImages.Add(component, name);
                }
                name = componentImages[component];
                if (!imageOrders.ContainsKey(name))
                {
                    imagelist.Images.Add(GetImage(name));
                    imageOrders.Add(name, imagelist.Images.Count - 1);
                }
                return imagelist.Images[imageOrders[name]];
            }
        }
        public int GetComponentImageIndex(IComponent component)
        {
            string name = ShellHelper.GetComponentType(component);
            // Called for its side effect: it makes sure both cache entries exist before they are
            // read below.
            GetComponentImage(name);
            string fimagename = componentImages[name];
            return imageOrders[fimagename];
        }
        public string GetString(string name)
        {
            return name;
        }

        private ImageList imagelist = new ImageList();
        /// <summary>
        /// 图片存放路径
        /// </summary>
        private string imagesPath;

        private Dictionary<string, int> imageOrders = new Dictionary<string, int>();

        private Dictionary<string, string> componentImages = new Dictionary<string, string>();
        /// <summary>
        /// File name GetImage falls back to when the requested file cannot be loaded.
        /// </summary>
        private string defaultImage = "default.gif";
    }
}
