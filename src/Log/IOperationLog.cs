namespace Wit.Log
{
    /// <summary>
    /// 操作日志实体
    /// </summary>
    public interface IOperationLog : IComponent
    {
    }
}
