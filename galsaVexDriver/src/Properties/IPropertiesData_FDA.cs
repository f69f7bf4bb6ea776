namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// newer Devices with DI chips
    /// </summary>
    public interface IPropertiesData_FDA
    {
        /// <summary>
        /// Written fully qualified, although the namespace is reachable.
        /// </summary>
        Enums.AuditTrailLevel AuditTrailLevel { get; set; }
    }
}
