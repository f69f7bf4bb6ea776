/*
 * Serializes a humidity acquisition that carries caller-set humidity and temperature readings. It
 * is tagged for the Modbus Acquire command on six probe firmware IDs and marked with
 * AddTimeout(1000).
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;

namespace galsaVex.Driver.AcquireUser;

[ClassNiceName("Acquire user: humi with value")]
[ModbusWriteCmd( ModBusCommand.Acquire )]
[AddTimeout( 1000 )]
[FirmwareIdIdentify( HCD )]
[FirmwareIdIdentify( HCD_IC )]
[FirmwareIdIdentify( HCD_LDP )]
[FirmwareIdIdentify( HC2A )]
[FirmwareIdIdentify( HF32A )]
[FirmwareIdIdentify( HF3A )]
public class AcquireDataUserHumiWithValue_Probe : AcquireDataUserHumi_Probe, IAcquireDataUserWithMeasure_Base, IAcquireDataUserWithTemp_Base, galsaVex.Interfaces.ISerializeWriteParameter
{
    public float MeasureValue { get; set; }

    public float TempMeasureValue { get; set; }

    public byte[] SerializeWriteParameter()
    {
        using var ms = new MemoryStream();

        ms.Write( (byte)ValueType );
        ms.Write( Index );
        ms.Write( GetAdjustInfo );
        ms.Write( AcquireDate );
        ms.Write( RefValue );
        // MeasureValue and then TempMeasureValue fill the two slots that the direct variant sets
        // to NaN, and each is 0 if never assigned.
        ms.Write( MeasureValue );
        ms.Write( TempMeasureValue );

        return ms.ToArray();
    }
}
