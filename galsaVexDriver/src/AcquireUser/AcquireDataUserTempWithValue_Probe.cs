/*
 * Serializes a temperature acquisition with a caller-set measured value, tagged for the Modbus
 * Acquire command on seven probe firmware IDs. Like the humidity with-value record, it is marked
 * with AddTimeout(1000).
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;

namespace galsaVex.Driver.AcquireUser;

[ClassNiceName("Acquire user: temp with value")]
[ModbusWriteCmd( ModBusCommand.Acquire )]
[AddTimeout( 1000 )]
[FirmwareIdIdentify( HCD )]
[FirmwareIdIdentify( HCD_IC )]
[FirmwareIdIdentify( HCD_LDP )]
[FirmwareIdIdentify( HC2A )]
[FirmwareIdIdentify( TCD )]
[FirmwareIdIdentify( HF32A )]
[FirmwareIdIdentify( HF3A )]
public class AcquireDataUserTempWithValue_Probe : AcquireDataUserTemp_Probe, IAcquireDataUserWithMeasure_Base, galsaVex.Interfaces.ISerializeWriteParameter
{
    public float MeasureValue { get; set; }

    public byte[] SerializeWriteParameter()
    {
        using var ms = new MemoryStream();

        ms.Write( (byte)ValueType );
        ms.Write( Index );
        ms.Write( GetAdjustInfo );
        ms.Write( AcquireDate );
        ms.Write( RefValue );
        // MeasureValue takes the first value slot, and the second stays NaN because this record
        // has no separate temperature reading.
        ms.Write( MeasureValue );
        ms.Write( float.NaN );

        return ms.ToArray();
    }
}
