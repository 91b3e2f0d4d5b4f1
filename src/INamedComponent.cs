namespace Wit
{
    /// <summary>
    /// 有名组件接口
    /// </summary>
	public interface INamedComponent : IComponent
	{
        /// <summary>
        /// 名称
        /// </summary>
        string Name
        {
            // Base for ILov, IACL, ICoder, IComponentFolder and IComponentObject.
            get;
            set;
        }

        /// <summary>
        /// 描述
        /// </summary>
        string Description
        {
            get;
            set;
        }
	}
}
