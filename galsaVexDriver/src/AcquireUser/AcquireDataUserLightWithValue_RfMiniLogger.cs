/*
 * Serializes a light adjust request that includes a reading. The layout matches the direct light
 * frame, except that the first trailing slot holds MeasureValue, which callers set before
 * serializing.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;

namespace galsaVex.Driver.AcquireUser;

[ClassNiceName( "Acquire user: light with value" )]
[RfWriteCommand( RfCommand.Adjust )]
[FirmwareIdIdentify( RfMiniLoggerLight )]
public class AcquireDataUserLightWithValue_RfMiniLogger : AcquireDataUserLight_RfMiniLogger, IAcquireDataUserWithMeasure_Base, galsaVex.Interfaces.ISerializeWriteParameter
{
    /// <summary>
    /// Nothing checks this value, and if it is never assigned, 0 is sent.
    /// </summary>
    public float MeasureValue { get; set; }

    /// <summary>
    /// Light with value puts MeasureValue in the first slot; the second slot stays NaN.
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
        ms.Write( MeasureValue );
        // This keeps two trailing slots, as the direct light frame has.
        ms.Write( float.NaN );

        return ms.ToArray();
    }
}
