/*
 * Two variants of the radio module driver that differ only in the ServiceChannel value they report
 * and in the configuration type they read. Each one creates its own config object, lets
 * AmbBaseAsync fill it from the module, and returns it.
 */
namespace galsaVex.Wireless.PortDriver
{
    using System.Threading;
    using System.Threading.Tasks;

    public class Amb8626Async : AmbBaseAsync
    {
        public override byte ServiceChannel
        {
            get { return (byte)130; }
        }

        public Amb8626Async(System.Type portType, string portAddress) : base(portType, portAddress)
        {
        }

        public override async Task<AmberConfig> ReadConfig(CancellationToken cancellationToken)
        {
            Amb8626Config result = new Amb8626Config();
            // The base overload fills result in place and reports success, so the same object is
            // returned on success and null when no valid reply arrived.
            return await base.ReadConfig(result, cancellationToken) ? result : null;
        }
    }

    public class Amb9625Async : AmbBaseAsync
    {
        public override byte ServiceChannel
        {
            get { return (byte)31; }
        }

        public Amb9625Async(System.Type portType, string portAddress) : base(portType, portAddress)
        {
        }


        /// <summary>
        /// A failed read returns null.
        /// </summary>
        public override async Task<AmberConfig> ReadConfig(CancellationToken cancellationToken)
        {
            Amb9625Config result = new Amb9625Config();
            return await base.ReadConfig(result, cancellationToken) ? result : null;
        }
    }
}
