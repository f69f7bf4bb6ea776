/*
 * Serializes a humidity acquisition tagged for the Modbus Acquire command, shared by six probe
 * firmware IDs through repeated attributes.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;

namespace galsaVex.Driver.AcquireUser;

[ClassNiceName("Acquire user: humi")]
[ModbusWriteCmd( ModBusCommand.Acquire )]
[FirmwareIdIdentify( HCD )]
[FirmwareIdIdentify( HCD_IC )]
[FirmwareIdIdentify( HCD_LDP )]
[FirmwareIdIdentify( HC2A )]
[FirmwareIdIdentify( HF32A )]
[FirmwareIdIdentify( HF3A )]
public class AcquireDataUserHumiDirect_Probe : AcquireDataUserHumi_Probe, galsaVex.Interfaces.ISerializeWriteParameter
{

    public byte[] SerializeWriteParameter()
    {
        using var ms = new MemoryStream();

        // Index and adjust info come from the probe base class, which pins both to 0.
        ms.Write( (byte)ValueType );
        ms.Write( Index );
        ms.Write( GetAdjustInfo );
        ms.Write( AcquireDate );
        ms.Write( RefValue );
        // NaN fills both the measured and the temperature slots.
        ms.Write( float.NaN );
        ms.Write( float.NaN );

        return ms.ToArray();
    }
}
