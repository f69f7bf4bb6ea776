using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_ModbusConfig
    {
        /// <summary>
        /// Voltaris HC, HMK15 to 2008, HM144
        /// </summary>
        ModbusFloatOrderType ModbusByteOrder { get; set; }
    }
}
