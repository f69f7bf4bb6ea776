/*
 * Serializes a LAN temperature acquisition with a caller-set measured value, tagged for the Modbus
 * Acquire command on LAN, RF PT100 and WiFi logger firmware and marked with AddTimeout(1000).
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;

namespace galsaVex.Driver.AcquireUser;

[ClassNiceName("Acquire user with value")]
[ModbusWriteCmd( ModBusCommand.Acquire )]
[AddTimeout( 1000 )]
[FirmwareIdIdentify( LanLoggerPT100 )]
[FirmwareIdIdentify( RfLoggerPT100 )]
[FirmwareIdIdentify( WifiLogger )]
public class AcquireDataUser_Lan_WithValue : AcquireDataUserTemp_Lan, IAcquireDataUserWithMeasure_Base, galsaVex.Interfaces.ISerializeWriteParameter
{
    public float MeasureValue { get; set; }

    public byte[] SerializeWriteParameter()
    {
        using var ms = new MemoryStream();

        ms.Write( (byte)ValueType );
        ms.Write( Index );
        ms.Write( GetAdjustInfo );
        ms.Write( AcquireDate );
        ms.Write( RefValue );
        // MeasureValue replaces the first NaN of the direct LAN record, and the second slot stays
        // NaN.
        ms.Write( MeasureValue );
        ms.Write( float.NaN );

        return ms.ToArray();
    }
}
