namespace galsaVex.Driver.Factory
{
    public interface IFactoryData_LowBattThresholdAlkaline
    {
        /// <summary>
        /// Voltage threshold for low alkaline battery
        /// </summary>
        float LowBattThresholdAlkaline { get; set; }
    }
}
