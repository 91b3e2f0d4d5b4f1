namespace Wit.LOV {
    /// <summary>
    /// Lov项
    /// </summary>
    public interface ILovItem : IComponent {
        /// <summary>
        /// 所属Lov
        /// </summary>
        ILov Lov { get; set; }

        /// <summary>
        /// 数值
        /// </summary>
        object Value { get; set; }

        
    }
}
