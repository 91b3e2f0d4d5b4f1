namespace Wit.Organizations
{
    /// <summary>
    /// 访问者（用户、组、角色）
    /// </summary>
    public interface IAccessor : INamedComponent
    {
    }
}
