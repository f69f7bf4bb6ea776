/*
 * Adds the probe's settable 32-bit unsigned serial number to measurement data.
 */
namespace galsaVex.Driver.Measurement
{
    public interface IMeasurementData_ProbeSerial 
    {
        uint ProbeSerial { get; set; }
    }
}
