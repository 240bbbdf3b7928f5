namespace PelteTor.Modules.ISO6976
{
    /// <summary>
    /// Dry or wet gas state kept in the config.
    /// </summary>
    public enum GasState
    {
        /// <summary>
        /// 干燥
        /// </summary>
        Dry,
        /// <summary>
        /// 湿润
        /// </summary>
        Wet
    }

    /// <summary>
    /// Chooses how Updatez computes the compressibility factor.
    /// </summary>
    public enum GasType
    {
        /// <summary>
        /// 真实
        /// </summary>
        Real,
        /// <summary>
        /// 理想
        /// </summary>
        Ideal
    }

    /// <summary>
    /// 体积能量密度
    /// </summary>
    public enum EnergyDensityUnit
    {
        /// <summary>
        /// 兆焦耳/立方米
        /// </summary>
        MegajoulesPerCubicMeter,
        /// <summary>
        /// 千卡/立方米
        /// </summary>
        KilocaloriesPerCubicMeter
    }
}
