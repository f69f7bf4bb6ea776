/*
 * Serializes a temperature adjust request with no reading, shared by the three mini logger
 * firmware IDs in the attributes below. The inherited fields are written in a fixed order into a
 * memory stream, both trailing reading slots hold NaN, and the bytes come back as one array.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;

namespace galsaVex.Driver.AcquireUser;

[ClassNiceName( "Acquire user: temp" )]
[RfWriteCommand( RfCommand.Adjust )]
[FirmwareIdIdentify( RfMiniLogger )]
[FirmwareIdIdentify( RfMiniLoggerIxdalinHT )]
[FirmwareIdIdentify( RfMiniLoggerIxdalinBT )]
public class AcquireDataUserTempDirect_RfMiniLogger : AcquireDataUserTemp_RfMiniLogger, galsaVex.Interfaces.ISerializeWriteParameter
{
    /// <summary>
    /// Direct mini logger temperature: radio header, shared fields, then two NaN slots.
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
        ms.Write( float.NaN );
        ms.Write( float.NaN );

        return ms.ToArray();
    }
}
