namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// HCU CO2, FW2
    /// </summary>
    public interface IPropertiesData_DiffPressRangeLimiter
    {
        /// <summary>
        /// On or off only.
        /// </summary>
        bool DiffPressRangeLimiterEnable { get; set; }
    }
}
