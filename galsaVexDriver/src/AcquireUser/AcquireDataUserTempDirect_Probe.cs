/*
 * Serializes a temperature acquisition tagged for the Modbus Acquire command on seven probe
 * firmware IDs, including TCD, which the humidity records do not list. The fields follow the
 * common direct probe order.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using static galsaVex.Enums.FirmwareID;

namespace galsaVex.Driver.AcquireUser;

[ClassNiceName("Acquire user: temp")]
[ModbusWriteCmd( ModBusCommand.Acquire )]
[FirmwareIdIdentify( HCD )]
[FirmwareIdIdentify( HCD_IC )]
[FirmwareIdIdentify( HCD_LDP )]
[FirmwareIdIdentify( HC2A )]
[FirmwareIdIdentify( TCD )]
[FirmwareIdIdentify( HF32A )]
[FirmwareIdIdentify( HF3A )]
public class AcquireDataUserTempDirect_Probe : AcquireDataUserTemp_Probe, galsaVex.Interfaces.ISerializeWriteParameter
{

    public byte[] SerializeWriteParameter()
    {
        using var ms = new MemoryStream();

        ms.Write( (byte)ValueType );
        ms.Write( Index );
        ms.Write( GetAdjustInfo );
        ms.Write( AcquireDate );
        ms.Write( RefValue );
        // With no measured value, NaN fills both value slots.
        ms.Write( float.NaN );
        ms.Write( float.NaN );

        return ms.ToArray();
    }
}
