namespace Wit.Organizations
{
    /// <summary>
    /// 角色实体
    /// </summary>
    public class Role : Accessor, IRole
    {
    }
}
