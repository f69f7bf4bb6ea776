/*
 * Serializes an ADC acquisition for RF logger ADC firmware into parameter bytes for the Adjust
 * command, writing the timeout and adjust command ahead of the shared acquisition fields.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;

namespace galsaVex.Driver.AcquireUser ;

[ClassNiceName( "Acquire user: adc" )]
[RfWriteCommand( RfCommand.Adjust )]
[FirmwareIdIdentify( RfLoggerAdc )]
public class AcquireDataUserAdcDirect_RfLoggerAdc : AcquireDataUser_RfLoggerAdc, galsaVex.Interfaces.ISerializeWriteParameter
{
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
        // No measured value is sent, so NaN fills both value slots that the with-value variant
        // uses.
        ms.Write(float.NaN );
        ms.Write(float.NaN );

        return ms.ToArray();
    }
}
