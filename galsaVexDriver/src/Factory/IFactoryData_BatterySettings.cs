namespace galsaVex.Driver.Factory
{
    public interface IFactoryData_BatterySettings
    {
        /// <summary>
        /// Battery comparator threshold
        /// </summary>
        ushort BattComparatorThreshold { get; set; }

        /// <summary>
        /// Battery ADC Low Battery Threshold
        /// </summary>
        ushort BattADCThreshold { get; set; }

        /// <summary>
        /// Battery hysteresis
        /// </summary>
        ushort BattHysteresis { get; set; }

        /// <summary>
        /// Battery Temp Coefficient m * x + t
        /// </summary>
        short BattTempCoeff { get; set; }
    }
}
