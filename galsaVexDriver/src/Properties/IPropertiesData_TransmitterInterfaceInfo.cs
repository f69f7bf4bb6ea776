namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// Marks the properties that carry the transmitter's additional interface infos.
    /// </summary>
    public interface IPropertiesData_TransmitterInterfaceInfo
    {
    }
}
