namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// HCU CO2, FW2
    /// </summary>
    public interface IPropertiesData_DI_OutExternalSupply
    {
        /// <summary>
        /// Name mentions external supply while the members set reed mode per input.
        /// </summary>
        bool Input1ReedMode { get; set; }
        bool Input2ReedMode { get; set; }
    }
}
