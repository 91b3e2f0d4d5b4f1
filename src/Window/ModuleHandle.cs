namespace Wit.Window
{
    /// <summary>
    /// 增加模块委托
    /// </summary>
    /// <param name="module">模块</param>
    public delegate void AddModuleHandle(Wit.Modules.Module module);

    /// <summary>
    /// 激活模块委托
    /// </summary>
    /// <param name="module">模块</param>
    public delegate void ActiveModuleHandle(Wit.Modules.Module module);

    /// <summary>
    /// 关闭模块委托
    /// </summary>
    /// <param name="module">模块</param>
    public delegate void CloseModuleHandle(Wit.Modules.Module module);
}
