namespace Wit.Log
{
    /// <summary>
    /// 系统日志实体
    /// </summary>
    public interface ISystemLog : IComponent
    {
    }
}
