/*
 * Declares radio settings held in single bytes: a net id, an address and a byte-backed channel.
 * The derived interface adds one receive-time byte, so its implementers carry all four values.
 */
using galsaVex.PlattformImplementations;
using galsaVex.Driver.Status;
using galsaVex.Wireless.PortDriver;

namespace galsaVex.Driver.Status
{
    public interface IStatusData_Rf
    {
        byte NetId { get; set; }
        byte Address { get; set; }
        Amb8626Channel Channel { get; set; }
    }

    public interface IStatusData_RfWithReceiveTime : IStatusData_Rf
    {
        byte ReceiveTime { get; set; }
    }
}
