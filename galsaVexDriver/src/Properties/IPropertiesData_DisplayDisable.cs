/*
 * Single settable flag to turn the display off.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_DisplayDisable 
    {
        bool DisplayDisable { get; set; }
    }
}
