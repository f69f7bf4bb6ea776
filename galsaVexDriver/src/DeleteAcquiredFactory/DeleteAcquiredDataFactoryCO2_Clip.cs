/*
 * Serializes the Modbus delete-factory-acquired command for the CO2 clip firmware as measure point
 * type, index, adjust info and delete index. The clip base fixes index and adjust info at zero, so
 * DeleteIndex is the only field a caller can change.
 */
using System;
using System.Linq;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;

namespace galsaVex.Driver.DeleteAcquiredFactory
{
    [ClassNiceName("Delete factory acquired: CO2")]
    [ModbusWriteCmd(ModBusCommand.DeleteAcquiredFactory)]
    [FirmwareIdIdentify(FirmwareID.Clip_CO2)]
    public class DeleteAcquiredDataFactoryCO2_Clip : DeleteAcquiredDataFactory_Clip, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType { get { return MeasurePointType.CO2; } }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                ms.Write((byte)ValueType);
                ms.Write(Index);
                ms.Write(GetAdjustInfo);
                ms.Write(DeleteIndex);
                return ms.ToArray();
            }
        }
    }
}
