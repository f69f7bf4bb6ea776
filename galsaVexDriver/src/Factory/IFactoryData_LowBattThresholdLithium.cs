namespace galsaVex.Driver.Factory
{
    public interface IFactoryData_LowBattThresholdLithium
    {
        /// <summary> 
        /// Voltage threshold for low lithium battery
        /// </summary>
        float LowBattThresholdLithium { get; set; }
    }
}
