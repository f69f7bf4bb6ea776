/*
 * SNMP server settings: active flag, version and user, then password and encryption, each with its
 * own enable flag, type enum and string value.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_SAG_SNMPConfig
    {
        bool SNMPServerActive { get; set; }
        SNMPVersion SNMPVersion { get; set; }
        string SNMPUser { get; set; }
        /// <summary>
        /// The password and the encryption settings are independent, each with its own enable flag.
        /// </summary>
        bool SNMPPasswordEnabled { get; set; }
        SNMPPassCrypt SNMPPasswordType { get; set; }
        string SNMPPassword { get; set; }
        bool SNMPEncryptionEnabled { get; set; }
        SNMPCrypCrypt SNMPEncryptionType { get; set; }
        string SNMPEncyptionKey { get; set; }
    }
}
