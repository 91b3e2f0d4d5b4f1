namespace Wit.Organizations
{
    /// <summary>
    /// 组
    /// </summary>
    public interface IGroup : IAccessor
    {
    }
}
