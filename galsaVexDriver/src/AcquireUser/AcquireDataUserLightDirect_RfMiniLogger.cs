/*
 * Serializes a light adjust request with no reading. The fields are written by position, so the
 * order of the writes below is the frame layout, and it matches the with-value light frame up to
 * RefValue.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;

namespace galsaVex.Driver.AcquireUser;

[ClassNiceName( "Acquire user: light" )]
[RfWriteCommand( RfCommand.Adjust )]
[FirmwareIdIdentify( RfMiniLoggerLight )]
public class AcquireDataUserLightDirect_RfMiniLogger : AcquireDataUserLight_RfMiniLogger, galsaVex.Interfaces.ISerializeWriteParameter
{
    /// <summary>
    /// Direct light adjust: no reading is sent, so both slots are NaN.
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
        // The with-value light frame writes MeasureValue at this slot instead.
        ms.Write( float.NaN );
        ms.Write( float.NaN );

        return ms.ToArray();
    }
}
