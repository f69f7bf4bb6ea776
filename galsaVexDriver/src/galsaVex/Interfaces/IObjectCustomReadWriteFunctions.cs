/*
 * Bundles the port operations a custom reader or writer may call. OpenPort returns an int handle,
 * and the close, configure, raw and protocol-framed read and write calls then take that handle as
 * hnd. ReadProtocolMessage returns a status paired with the received bytes.
 */
using System;
using Status = galsaVex.PortDriver.PellaRa.Status;
using System.Threading.Tasks;

namespace galsaVex.Interfaces
{
    public interface IObjectCustomReadWriteFunctions
    {
        Task<Status> Read(object readObject);
        Task<Status> Write(object writeObject);
        Task<int> OpenPort(int timeOut);
        Task ClosePort(int hnd);
        int DeviceBaudrate { get; }
        void ConfigurePort(int hnd, String configuration);
        Task WriteProtocolMessage(int hnd, byte command, byte[] data);
        Task<Tuple<Status, byte[]>> ReadProtocolMessage(int hnd, byte command, int timeout);
        Task WritePort(int hnd, byte[] data);
        Task<byte[]> ReadPort(int hnd, int length, int timeout);
    }
}
