/*
 * Serializes an RF logger PT100 temperature acquisition with a caller-set measured value for the
 * Adjust command. It uses the direct variant's layout except for the first value slot.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;

namespace galsaVex.Driver.AcquireUser ;

[ClassNiceName( "Acquire user: Temp with value" )]
[RfWriteCommand( RfCommand.Adjust )]
[FirmwareIdIdentify( RfLoggerPT100 )]
public class AcquireDataUserTempWithValue_RfLoggerTemp : AcquireDataUser_RfLoggerTemp, IAcquireDataUserWithMeasure_Base, galsaVex.Interfaces.ISerializeWriteParameter
{
    public float MeasureValue { get; set; }

    public byte[] SerializeWriteParameter()
    {
        using var ms = new MemoryStream();

        ms.Write( TimeoutMs );
        ms.WriteByte( (byte)AdjustCommand );
        ms.WriteByte( (byte)ValueType );
        ms.WriteByte( Index );
        ms.WriteByte( GetAdjustInfo );
        ms.Write( AcquireDate );
        ms.Write( RefValue );
        // MeasureValue defaults to 0 when never assigned, and the trailing slot stays NaN.
        ms.Write( MeasureValue );
        ms.Write( float.NaN );

        return ms.ToArray();
    }
}
