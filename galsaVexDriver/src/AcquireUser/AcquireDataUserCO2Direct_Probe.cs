/*
 * Serializes a CO2 acquisition tagged for the Modbus Acquire command on CO2 probe firmware: value
 * type, index, adjust info, date and reference value, then two NaN value slots.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;

namespace galsaVex.Driver.AcquireUser;

[ClassNiceName("Acquire user: CO2")]
[ModbusWriteCmd( ModBusCommand.Acquire )]
[FirmwareIdIdentify( Clip_CO2 )]
public class AcquireDataUserCO2Direct_Probe : AcquireDataUserCO2_Probe, galsaVex.Interfaces.ISerializeWriteParameter
{

    public byte[] SerializeWriteParameter()
    {
        using var ms = new MemoryStream();

        // Unlike the RF records, no timeout or adjust command comes before the value type.
        ms.Write( (byte)ValueType );
        ms.Write( Index );
        ms.Write( GetAdjustInfo );
        ms.Write( AcquireDate );
        ms.Write( RefValue );
        ms.Write( float.NaN );
        ms.Write( float.NaN );

        return ms.ToArray();
    }
}
