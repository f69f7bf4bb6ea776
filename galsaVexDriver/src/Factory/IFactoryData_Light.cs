namespace galsaVex.Driver.Factory
{
    /// <summary>
    /// Light
    /// Rh, HC CO2, ALSx4, HCU CO2, Rh, FW2, HC FW
    /// </summary>
    public interface IFactoryData_Light
    {
        /// <summary>
        /// Byte-sized nominal value, 0 to 255.
        /// </summary>
        byte LightRNominal { get; set; }
    }
}
