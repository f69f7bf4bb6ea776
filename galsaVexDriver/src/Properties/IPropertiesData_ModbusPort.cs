namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// ADC2, ADC3, ADC4, ADC5, FD, FD3, fwAdc2, fwAdc3, fwAdc4, fwFd 
    /// HC Probe, HC Sub Device, CO2 Sub Device, HC FW
    /// </summary>
    public interface IPropertiesData_ModbusPort
    {
        /// <summary>
        /// 16-bit port, 0 to 65535.
        /// </summary>
        ushort ModbusPort { get; set; }
    }
}
