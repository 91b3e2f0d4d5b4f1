namespace Wit.Organizations
{
    /// <summary>
    /// 角色
    /// </summary>
    public interface IRole : IAccessor
    {
    }
}
