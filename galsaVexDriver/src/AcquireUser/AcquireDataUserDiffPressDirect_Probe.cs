/*
 * Serializes a differential pressure acquisition tagged for the Modbus Acquire command on diff
 * press probe firmware, in the same field order as the other direct probe records.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;


namespace galsaVex.Driver.AcquireUser;

[ClassNiceName("Acquire user: diff press")]
[ModbusWriteCmd( ModBusCommand.Acquire )]
[FirmwareIdIdentify( Clip_DiffPress )]
public class AcquireDataUserDiffPressDirect_Probe : AcquireDataUserDiffPress_Probe, galsaVex.Interfaces.ISerializeWriteParameter
{

    public byte[] SerializeWriteParameter()
    {
        using var ms = new MemoryStream();

        ms.Write( (byte)ValueType );
        ms.Write( Index );
        ms.Write( GetAdjustInfo );
        ms.Write( AcquireDate );
        ms.Write( RefValue );
        // Both value slots carry NaN because this record sends no measured value.
        ms.Write( float.NaN );
        ms.Write( float.NaN );

        return ms.ToArray();
    }
}
