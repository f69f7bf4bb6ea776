/*
 * Abstract contract for the asynchronous drivers held by PortAsync. Each operation returns a Task
 * and takes a CancellationToken, reads return the received bytes instead of filling a caller's
 * buffer, and the handle is fixed at construction.
 */
using System.Threading;
using System.Threading.Tasks;

namespace galsaVex.PortDriver
{
    public abstract class PortBaseAsync
    {
        public int Handle { get; }
        public abstract string Address { get; }
        public abstract bool IsOpen { get; }

        protected PortBaseAsync(int hnd)
        {
            Handle = hnd;
        }

        public abstract Task<Port.OpenResult> OpenAsync(int maxWait, CancellationToken cancellationToken);
        public abstract void SetConfig(string config);
        /// <summary>
        /// PortAsync.CloseAsync passes false for forcedlose, and PortAsync.CloseAllOpenPorts passes
        /// true.
        /// </summary>
        public abstract Task CloseAsync(CancellationToken cancellationToken, bool forcedlose = false);
        public abstract Task<byte[]> ReadAsync(int length, int timeout, CancellationToken cancellationToken);
        public abstract Task<byte[]> ReadAvailableAsync(int timeout, CancellationToken cancellationToken);
        public abstract Task<int> WriteAsync(byte[] data, CancellationToken cancellationToken);

        public virtual bool IsModubsTCP()
        {
            return false;
        }
    }
}
