/*
 * Serializes a temperature adjust request that carries a reading, for the same three mini logger
 * firmware IDs as the direct temperature class. The frame matches that direct frame, except that
 * MeasureValue replaces the first NaN slot.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;

namespace galsaVex.Driver.AcquireUser;

[ClassNiceName( "Acquire user: temp with value" )]
[RfWriteCommand( RfCommand.Adjust )]
[FirmwareIdIdentify( RfMiniLogger )]
[FirmwareIdIdentify( RfMiniLoggerIxdalinHT )]
[FirmwareIdIdentify( RfMiniLoggerIxdalinBT )]
public class AcquireDataUserTempWithValue_RfMiniLogger : AcquireDataUserTemp_RfMiniLogger, IAcquireDataUserWithMeasure_Base, galsaVex.Interfaces.ISerializeWriteParameter
{
    /// <summary>
    /// Nothing checks this value, and if NaN is set here, the frame comes out byte-for-byte the
    /// same as the direct temperature frame.
    /// </summary>
    public float MeasureValue { get; set; }

    /// <summary>
    /// First slot holds MeasureValue; the second stays NaN for temperature.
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
        ms.Write( float.NaN );

        return ms.ToArray();
    }
}
