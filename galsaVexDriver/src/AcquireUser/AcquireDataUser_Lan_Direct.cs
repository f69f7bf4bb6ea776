/*
 * Serializes a LAN temperature acquisition tagged for the Modbus Acquire command on LAN, RF PT100
 * and WiFi logger firmware. It has no RF timeout or adjust command prefix.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;

namespace galsaVex.Driver.AcquireUser;

[ClassNiceName("Acquire user direct")]
[ModbusWriteCmd( ModBusCommand.Acquire )]
[FirmwareIdIdentify( LanLoggerPT100 )]
[FirmwareIdIdentify( RfLoggerPT100 )]
[FirmwareIdIdentify( WifiLogger )]
public class AcquireDataUser_Lan_Direct : AcquireDataUserTemp_Lan, galsaVex.Interfaces.ISerializeWriteParameter
{

    public byte[] SerializeWriteParameter()
    {
        using var ms = new MemoryStream();

        ms.Write( (byte)ValueType );
        // Here Index is the stored LAN value, unlike probes, where it is fixed at 0.
        ms.Write( Index );
        ms.Write( GetAdjustInfo );
        ms.Write( AcquireDate );
        ms.Write( RefValue );
        ms.Write( float.NaN );
        ms.Write( float.NaN );

        return ms.ToArray();
    }
}
