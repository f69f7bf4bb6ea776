namespace galsaVex.Wireless.PortDriver
{
    using System.Threading;
    using System.Threading.Tasks;

    public class Amb8626Async : AmbBaseAsync
    {
        /// <summary>
        /// Channel value reported for this module type; the base class leaves it to each subclass.
        /// </summary>
        public override byte ServiceChannel
        {
            get { return (byte)130; }
        }

        public Amb8626Async(System.Type portType, string portAddress) : base(portType, portAddress)
        {
        }

        /// <summary>
        /// Supplies the config type matching this module, which the base class fills from the
        /// module's reply.
        /// </summary>
        public override async Task<AmberConfig> ReadConfig(CancellationToken cancellationToken)
        {
            Amb8626Config result = new Amb8626Config();
            await base.ReadConfig(result, cancellationToken);
            return result;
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
        /// The config object is returned even if the read failed, so it may hold only default
        /// values.
        /// </summary>
        public override async Task<AmberConfig> ReadConfig(CancellationToken cancellationToken)
        {
            Amb9625Config result = new Amb9625Config();
            await base.ReadConfig(result, cancellationToken);
            return result;
        }
    }
}
