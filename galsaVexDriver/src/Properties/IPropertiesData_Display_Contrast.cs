/*
 * Contrast as a raw byte, unlike the enum-typed DisplayContrast in
 * IPropertiesData_DisplayTransmitter.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_Display_Contrast 
    {
        byte DisplayContrast { get; set; }
    }
}
