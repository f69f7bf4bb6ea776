/*
 * Serializes a humidity adjust request with no reading: the inherited fields go into a memory
 * stream in a fixed order, two NaN floats close the frame, and the bytes come back as one array.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;

namespace galsaVex.Driver.AcquireUser;

[ClassNiceName( "Acquire user: humi" )]
[RfWriteCommand( RfCommand.Adjust )]
[FirmwareIdIdentify( RfMiniLoggerIxdalinHT )]
public class AcquireDataUserHumiDirect_RfMiniLogger : AcquireDataUserHumi_RfMiniLogger, galsaVex.Interfaces.ISerializeWriteParameter
{
    /// <summary>
    /// Radio header, then humidity fields, then two NaN slots since no reading is sent.
    /// </summary>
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
        // These two slots sit where the with-value humidity frame writes MeasureValue and
        // TempMeasureValue.
        ms.Write( float.NaN );
        ms.Write( float.NaN );

        return ms.ToArray();
    }
}
