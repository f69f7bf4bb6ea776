using galsaVex.Wireless.PortDriver;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_SAG_RfConfig
    {
        /// <summary>
        /// (0) Channel A (0-7)
        /// (1) Channel B (8-15)
        /// (2) Channel C (16-23)
        /// (3) Channel D (24-31)
        /// (4) Channel E (32-39)
        /// (5) Channel F (40-47)
        /// (6) Channel G (48-55)
        /// (7) Channel H (56-63)
        /// </summary>
        Amb8626Channel RfChannel { get; set; }

        /// <summary>
        /// Byte network id, 0 to 255.
        /// </summary>
        byte RfNetId { get; set; }
    }
}
