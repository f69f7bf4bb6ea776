/*
 * Serializes an RF mini logger humidity acquisition, with measured humidity and temperature, for
 * the Adjust command. The timeout and adjust command come before the shared field order.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;

namespace galsaVex.Driver.AcquireUser;

[ClassNiceName( "Acquire user: humi with value" )]
[RfWriteCommand( RfCommand.Adjust )]
[FirmwareIdIdentify( RfMiniLoggerIxdalinHT )]
public class AcquireDataUserHumiWithValue_RfMiniLogger : AcquireDataUserHumi_RfMiniLogger, IAcquireDataUserWithMeasure_Base, IAcquireDataUserWithTemp_Base, galsaVex.Interfaces.ISerializeWriteParameter
{
    public float MeasureValue { get; set; }

    public float TempMeasureValue { get; set; }

    public byte[] SerializeWriteParameter()
    {
        using var ms = new MemoryStream();

        ms.Write( TimeoutMs );
        ms.WriteByte( (byte)AdjustCommand );
        ms.WriteByte( (byte)ValueType );
        // The mini logger base always returns 0 for Index and drops any value assigned to it.
        ms.WriteByte( Index );
        ms.WriteByte( GetAdjustInfo );
        ms.Write( AcquireDate );
        ms.Write( RefValue );
        // The two readings fill both value slots, so no NaN is written here.
        ms.Write( MeasureValue );
        ms.Write( TempMeasureValue );

        return ms.ToArray();
    }
}
