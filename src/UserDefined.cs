namespace PelteTor.Modules.ISO6976
{
    /// <summary>
    /// One composition entry; Component is changed to the sheet name by GetP before the lookup.
    /// </summary>
    public class UserDefined
    {
        /// <summary>
        /// 组分
        /// </summary>
        public string Component { get; set; }
        /// <summary>
        /// Not filled in by the lookups shown.
        /// </summary>
        public int j { get; set; }
        /// <summary>
        /// 摩尔比
        /// </summary>
        public double xi { get; set; }
        /// <summary>
        /// 不确定度
        /// </summary>
        public double u_xi { get; set; }
    }
}
