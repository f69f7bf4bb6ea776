namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// HCU CO2, FW2
    /// </summary>
    public interface IPropertiesData_CO2MeasurePeriod
    {
        /// <summary>
        /// Byte-sized period, 0 to 255.
        /// </summary>
        byte CO2MeasurePeriod { get; set; }
    }
}
