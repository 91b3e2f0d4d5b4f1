namespace Wit.Window.Controls
{
    /// <summary>
    /// OutlookBar选中分组按钮事件
    /// </summary>
    public delegate void SelectedBandButtonHandle(object sender);
    /// <summary>
    /// OutlookBar选中图标按钮事件
    /// </summary>
    public delegate void SelectedIconButtonHandle(object sender);
}
