using System;

namespace Wit.Window.Controls
{
    /// <summary>
    /// Calendar选定日期改变事件
    /// </summary>
    public delegate void DateChangedHandle(object sender, DateTime date);
}
