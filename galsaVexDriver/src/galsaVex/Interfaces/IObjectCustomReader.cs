/*
 * Lets an object run its own read through the shared port functions and report a PellaRa status.
 */
using Status = galsaVex.PortDriver.PellaRa.Status;
using System.Threading.Tasks;

namespace galsaVex.Interfaces
{
    public interface IObjectCustomReader
    {
        Task<Status> Read(IObjectCustomReadWriteFunctions functions);
    }
}
