/*
 * Serves strings, images, icons and streams from compiled .resources files on disk. It keeps one
 * ResourceManager per requested file key in managerList. Each Get method first calls InitializeRM,
 * which creates and caches the manager on the first request for a key, and then reads the entry
 * from the cache. InitializeService must run before any Get call, because it is what creates
 * managerList. The file used for a key depends on LanguageFlag and BasePath at the moment of that
 * first request, so later changes to either property do not reload keys already cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Resources;
using System.IO;
using System.Windows.Forms;

namespace Wit.Services
{
    /// <summary>
    /// File resource service. This service retrieves resources directly from the files, but caches ResourceManager objects 
    /// so that the same file is not loaded twice.
    /// </summary>
    public class ResourceServiceByFile : AbstractService
    {
        private Dictionary<string, ResourceManager> managerList;

        private string languageFlag = string.Empty; // 语言标记
        private string basePath = string.Empty; //资源路径

        public ResourceServiceByFile()
            : base()
        {
        }

        public string LanguageFlag
        {
            get
            {
                // An empty flag falls back to "CN", and that value is stored, so later reads
                // return "CN" until a new value is set.
                if (languageFlag.Equals(string.Empty))
                    languageFlag = "CN";
                return languageFlag;
            }
            set
            {
                languageFlag = value;
            }
        }

        public string BasePath
        {
            get
            {
                // 未设置默认为安装目录Resources
                if (basePath.Equals(string.Empty))
                {
                    basePath = ShellHelper.GetAssemblyPath() + "Resources\\";
                }
                return basePath;
            }
            set
            {
                basePath = value;
            }
        }

        public override void InitializeService()
        {
            // Replacing the dictionary drops every cached manager, so calling this again makes
            // each file load afresh.
            managerList = new Dictionary<string, ResourceManager>();
            base.InitializeService();
        }

        public Dictionary<string, ResourceManager> ManagerList
        {
            get
            {
                return managerList;
            }
        }
        public string GetString(string resFile, string key)
        {
            InitializeRM(resFile);
            return managerList[resFile].GetString(key);
        }

        public Image GetImage(string resFile, string key)
        {
            InitializeRM(resFile);

            Image image = managerList[resFile].GetObject(key) as Image;
            // If the key is absent, or its entry is not an Image, the file's "DefaultImage" entry
            // is used instead. If that entry is missing too, the result is null.
            if (image == null)
                image = managerList[resFile].GetObject("DefaultImage") as Image;
            return image;
        }

        public Icon GetIcon(string resFile, string key)
        {
            InitializeRM(resFile);

            Icon icon = managerList[resFile].GetObject(key) as Icon;
            if (icon == null)
                icon = managerList[resFile].GetObject("DefaultIcon") as Icon;
            return icon;
        }

        public Stream GetSteam(string resFile, string key)
        {
            InitializeRM(resFile);

            // GetStream returns null for a missing entry. Stream.Null is substituted, so callers
            // always receive a stream, which reads as empty in that case.
            Stream stream = managerList[resFile].GetStream(key);
            if (stream == null)
                stream = Stream.Null;
            return stream;
        }

        /// <summary>
        /// Each manager is created once per file key and cached. If its file is missing, the Default.CN
        /// resource set is used instead and stored under that key.
        /// </summary>
        private void InitializeRM(string filekey)
        {
            //资源管理器不存在
            if (!managerList.Keys.Contains(filekey))
            {
                ResourceManager rm = null;
                try
                {
                    // For key "Menu" with LanguageFlag "CN", the base name is "Menu.CN", looked up
                    // as a .resources file under BasePath.
                    rm = ResourceManager.CreateFileBasedResourceManager(filekey + "." + LanguageFlag, BasePath, null);
                    // Loading the resource set here makes a missing file fail inside the try,
                    // rather than on the first lookup after caching.
                    rm.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, true);
                }
                catch
                {
                    // The fallback is cached under the requested key, so later calls reuse it
                    // without retrying the original file.
                    rm = ResourceManager.CreateFileBasedResourceManager("Default.CN", BasePath, null);
                }
                managerList.Add(filekey, rm);
            }
        }
    }
}
