namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// Interval of Log Entries in s
    /// </summary>
    public interface IPropertiesData_Log
    {
        /// <summary>
        /// ushort, so at most 65535 seconds between entries.
        /// </summary>
        ushort LogInterval { get; set; }
    }
}
