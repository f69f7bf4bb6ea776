/*
 * Abstract contract for the synchronous drivers held by Port. The handle is fixed at construction,
 * and Port creates subclasses through an (int handle, string address) constructor.
 */
namespace galsaVex.PortDriver
{
    public abstract class PortBase
    {
        public int Handle { get; private set; }
        public abstract string Address { get; }
        public abstract bool IsOpen { get; }

        protected PortBase(int hnd)
        {
            Handle = hnd;
        }
        public abstract Port.OpenResult Open(int maxWait);
        public abstract void SetConfig(string config);
        public abstract void Close();
        public abstract void Close(bool forcedClose);
        public abstract int Read(int length, ref byte[] data, int timeout);
        public abstract byte[] ReadAvailable(int timeout);
        public abstract int Write(byte[] data);

        /// <summary>
        /// Returns false unless a subclass overrides it.
        /// </summary>
        public virtual bool IsModubsTCP()
        {
            return false;
        }
    }
}
