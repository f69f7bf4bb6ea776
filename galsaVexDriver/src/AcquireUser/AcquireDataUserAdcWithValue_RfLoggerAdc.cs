/*
 * Serializes an ADC acquisition with a caller-set measured value for RF logger ADC firmware. The
 * byte layout matches the direct variant except that MeasureValue replaces the first NaN slot.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;

namespace galsaVex.Driver.AcquireUser ;

[ClassNiceName( "Acquire user: adc with value" )]
[RfWriteCommand( RfCommand.Adjust )]
[FirmwareIdIdentify( RfLoggerAdc )]
public class AcquireDataUserAdcWithValue_RfLoggerAdc : AcquireDataUser_RfLoggerAdc, IAcquireDataUserWithMeasure_Base, galsaVex.Interfaces.ISerializeWriteParameter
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
        // MeasureValue should be set before serializing, because an unset value is sent as 0.
        ms.Write( MeasureValue );
        ms.Write( float.NaN );

        return ms.ToArray();
    }
}
