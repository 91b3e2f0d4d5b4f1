/*
 * Holds one list entry as public fields with no logic; each field may be null until the caller
 * sets it.
 */
using System.Drawing;

namespace Wit.Window.Controls
{
    /// <summary>
    /// ImageSelectButton列表中的一项：图片、显示名、文件全路径和两条附加信息
    /// </summary>
    public class Item
    {
        public Image Pic;
        public string Text;
        public string Path;
        public string strMsg1;
        public string strMsg2;
    }
}
