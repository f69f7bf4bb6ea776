/*
 * Defines the abstract shape of a user adjustment request: the measurement type, index, info byte,
 * delete flag and adjustment date. Both roots stamp the date with the current UTC time when they
 * are constructed. The RF root adds a fixed command and timeout that the radio payloads write
 * first.
 */
using System.Xml.Serialization;

namespace galsaVex.Driver.AdjustUser
{
    public abstract class AdjustDataUser : IAdjustDataUser_Base
    {
        public abstract MeasurePointType ValueType { get; }

        public abstract byte Index { get; set; }

        public abstract byte GetAdjustInfo { get; }

        public abstract bool DeleteAcquired { get; set; }

        public abstract DateTime AdjustDate { get; set; }

        /// <summary>
        /// The setter called here is the subclass override, so a new instance carries its creation
        /// time until a caller replaces it.
        /// </summary>
        public AdjustDataUser()
        {
            this.AdjustDate = DateTime.UtcNow;
        }
    }

    /// <summary>
    /// This root differs from AdjustDataUser only in that ValueType has a setter.
    /// </summary>
    public abstract class AdjustDataUserVariant : IAdjustDataUser_Base
    {
        public abstract MeasurePointType ValueType { get; set; }

        public abstract byte Index { get; set; }

        public abstract byte GetAdjustInfo { get; }

        public abstract bool DeleteAcquired { get; set; }

        public abstract DateTime AdjustDate { get; set; }

        public AdjustDataUserVariant()
        {
            this.AdjustDate = DateTime.UtcNow;
        }
    }

    public abstract class AdjustDataUserRf : AdjustDataUser
    {
        public RfAdjustCommand AdjustCommand
        {
            get { return RfAdjustCommand.Adjust; }           
        }

        public ushort TimeoutMs
        {
            get { return 500; }
        }
    }
}
