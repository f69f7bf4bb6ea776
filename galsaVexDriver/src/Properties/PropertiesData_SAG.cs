/*
 * Maps the StandAloneGateway configuration block, exchanged with the Modbus ReadProperties and
 * WriteProperties commands, to network, RF, Modbus, SNMP, MySQL and NTP settings.
 * DeserializeReadAnswer first reads fixed-size items: a flags byte, five IP addresses, enum bytes
 * and bools. It then reads SNMP and NTP text, where a single length byte comes before each string.
 * SerializeWriteParameter writes every property back in the same order, using WriteWithLengthByte
 * for the strings. Because the strings vary in length, each field after the first string sits at
 * an offset that depends on the lengths of the strings before it.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;
using galsaVex.Wireless.PortDriver;

namespace galsaVex.Driver.Properties;

[ModbusReadCmd(ModBusCommand.ReadProperties)]
[ModbusWriteCmd(ModBusCommand.WriteProperties)]
[FirmwareIdPropertyIdIdentify(FirmwareID.StandAloneGateway, 1)]
public class PropertiesData_SAG : PropertiesData, IPropertiesData_Ethernet, IPropertiesData_SAG_RfConfig, IPropertiesData_SAG_ModbusConfig, IPropertiesData_ModbusConfig, IPropertiesData_SAG_SNMPConfig, IPropertiesData_SAG_MySqlConfig, IPropertiesData_SAG_NTPConfig, IDeserializeReadAnswer, ISerializeWriteParameter
{
    public TCPFlags TCPFlags { get; set; }

    public IPAddress IPAddress { get; set; }

    public IPAddress Subnet { get; set; }

    public IPAddress Gateway { get; set; }

    public IPAddress PrimaryDNS { get; set; }

    public IPAddress SecondaryDNS { get; set; }

    public Amb8626Channel RfChannel { get; set; }

    public byte RfNetId { get; set; }

    public bool ModbusServerActive { get; set; }

    public ModbusFloatOrderType ModbusByteOrder { get; set; }

    public bool SNMPServerActive { get; set; }

    public SNMPVersion SNMPVersion { get; set; }

    public string SNMPUser { get; set; }

    public bool SNMPPasswordEnabled { get; set; }

    public SNMPPassCrypt SNMPPasswordType { get; set; }

    public string SNMPPassword { get; set; }

    public bool SNMPEncryptionEnabled { get; set; }

    public SNMPCrypCrypt SNMPEncryptionType { get; set; }

    public string SNMPEncyptionKey { get; set; }

    public bool MySqlServerActive { get; set; }

    public string NTPServers { get; set; }

    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream memoryStream = new MemoryStream(data);
        // Casting a byte to an enum accepts any value, including ones the enum does not declare,
        // so an unknown code from the device is kept rather than rejected.
        TCPFlags = (TCPFlags)StreamExtensions.ReadBYTE(memoryStream);
        // The five addresses are read in a fixed order; swapping two reads would, for example, put
        // the gateway address into Subnet.
        IPAddress = StreamExtensions.ReadIP(memoryStream);
        Subnet = StreamExtensions.ReadIP(memoryStream);
        Gateway = StreamExtensions.ReadIP(memoryStream);
        PrimaryDNS = StreamExtensions.ReadIP(memoryStream);
        SecondaryDNS = StreamExtensions.ReadIP(memoryStream);
        RfChannel = (Amb8626Channel)StreamExtensions.ReadBYTE(memoryStream);
        RfNetId = StreamExtensions.ReadBYTE(memoryStream);
        ModbusServerActive = StreamExtensions.ReadBool(memoryStream);
        ModbusByteOrder = (ModbusFloatOrderType)StreamExtensions.ReadBYTE(memoryStream);
        SNMPServerActive = StreamExtensions.ReadBool(memoryStream);
        SNMPVersion = (SNMPVersion)StreamExtensions.ReadBYTE(memoryStream);
        // The inner ReadBYTE is evaluated as an argument before ReadString runs, so the length
        // prefix is consumed first. Because the prefix is a byte, it can only express lengths from
        // 0 to 255.
        SNMPUser = StreamExtensions.ReadString(memoryStream, StreamExtensions.ReadBYTE(memoryStream));
        SNMPPasswordEnabled = StreamExtensions.ReadBool(memoryStream);
        SNMPPasswordType = (SNMPPassCrypt)StreamExtensions.ReadBYTE(memoryStream);
        SNMPPassword = StreamExtensions.ReadString(memoryStream, StreamExtensions.ReadBYTE(memoryStream));
        SNMPEncryptionEnabled = StreamExtensions.ReadBool(memoryStream);
        SNMPEncryptionType = (SNMPCrypCrypt)StreamExtensions.ReadBYTE(memoryStream);
        SNMPEncyptionKey = StreamExtensions.ReadString(memoryStream, StreamExtensions.ReadBYTE(memoryStream));
        // MySqlServerActive lies between the encryption key and the NTP text, so its offset moves
        // with the lengths of all three SNMP strings.
        MySqlServerActive = StreamExtensions.ReadBool(memoryStream);
        NTPServers = StreamExtensions.ReadString(memoryStream, StreamExtensions.ReadBYTE(memoryStream));
    }

    /// <summary>
    /// Fields are written in exactly the order DeserializeReadAnswer reads them. Changing one side
    /// without the other misplaces every later field.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using MemoryStream memoryStream = new MemoryStream();
        // Each enum is narrowed back to one byte, matching the single ReadBYTE used for it on
        // input.
        StreamExtensions.Write(memoryStream, (byte)TCPFlags);
        StreamExtensions.Write(memoryStream, IPAddress);
        StreamExtensions.Write(memoryStream, Subnet);
        StreamExtensions.Write(memoryStream, Gateway);
        StreamExtensions.Write(memoryStream, PrimaryDNS);
        StreamExtensions.Write(memoryStream, SecondaryDNS);
        StreamExtensions.Write(memoryStream, (byte)RfChannel);
        StreamExtensions.Write(memoryStream, RfNetId);
        StreamExtensions.Write(memoryStream, ModbusServerActive);
        StreamExtensions.Write(memoryStream, (byte)ModbusByteOrder);
        StreamExtensions.Write(memoryStream, SNMPServerActive);
        StreamExtensions.Write(memoryStream, (byte)SNMPVersion);
        // A null string is sent as length 0 with no characters.
        StreamExtensions.WriteWithLengthByte(memoryStream, SNMPUser);
        StreamExtensions.Write(memoryStream, SNMPPasswordEnabled);
        StreamExtensions.Write(memoryStream, (byte)SNMPPasswordType);
        // The password and the encryption key below follow the same pattern as the user name: an
        // enable flag, a type byte, then text with its own length prefix.
        StreamExtensions.WriteWithLengthByte(memoryStream, SNMPPassword);
        StreamExtensions.Write(memoryStream, SNMPEncryptionEnabled);
        StreamExtensions.Write(memoryStream, (byte)SNMPEncryptionType);
        StreamExtensions.WriteWithLengthByte(memoryStream, SNMPEncyptionKey);
        StreamExtensions.Write(memoryStream, MySqlServerActive);
        // NTPServers is the last field, so nothing follows its length-prefixed text in the
        // payload.
        StreamExtensions.WriteWithLengthByte(memoryStream, NTPServers);
        return memoryStream.ToArray();
    }
}
