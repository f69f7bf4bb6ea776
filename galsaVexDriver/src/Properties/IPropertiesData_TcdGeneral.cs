namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// newer Devices with DI chips
    /// </summary>
    public interface IPropertiesData_TcdGeneral
    {
        /// <summary>
        /// Free text kept with the filter byte.
        /// </summary>
        string FreeText { get; set; }
        byte TempFilter { get; set; }
    }
}
