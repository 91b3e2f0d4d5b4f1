namespace Wit.Organizations
{
    /// <summary>
    /// 组实体
    /// </summary>
    public class Group : Accessor, IGroup
    {
    }
}
