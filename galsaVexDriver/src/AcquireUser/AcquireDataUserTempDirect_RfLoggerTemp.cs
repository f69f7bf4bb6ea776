/*
 * Serializes a temperature acquisition for RF logger PT100 firmware into Adjust command
 * parameters, with the timeout and adjust command ahead of the shared fields.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;

namespace galsaVex.Driver.AcquireUser ;

[ClassNiceName( "Acquire user: Temp" )]
[RfWriteCommand( RfCommand.Adjust )]
[FirmwareIdIdentify( RfLoggerPT100 )]
public class AcquireDataUserTempDirect_RfLoggerTemp : AcquireDataUser_RfLoggerTemp, galsaVex.Interfaces.ISerializeWriteParameter
{
    public byte[] SerializeWriteParameter()
    {
        using var ms = new MemoryStream();

        ms.Write( TimeoutMs );
        ms.WriteByte( (byte)AdjustCommand );
        ms.WriteByte( (byte)ValueType );
        ms.WriteByte( Index );
        // GetAdjustInfo is 0 from the RF logger base, while Index keeps whatever value was
        // assigned.
        ms.WriteByte( GetAdjustInfo );
        ms.Write( AcquireDate );
        ms.Write( RefValue );
        ms.Write( float.NaN );
        ms.Write( float.NaN );

        return ms.ToArray();
    }
}
