/*
 * Web service endpoint given as a host string, a URL string and an unsigned 16-bit port.
 */
namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// Combo
    /// </summary>
    public interface IPropertiesData_WebService 
    {
        string WebServiceHost { get; set; }
        string WebServiceUrl { get; set; }
        ushort WebServicePort { get; set; }
    }
}
