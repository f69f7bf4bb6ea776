/*
 * Builds the Modbus write parameter that deletes factory-acquired data for a differential-pressure
 * clip. The frame is four fields written in a fixed order: value type, index, adjust info and
 * delete index.
 */
using System;
using System.Linq;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;


namespace galsaVex.Driver.DeleteAcquiredFactory
{
    /// <summary>
    /// This matches the CO2 clip class except for the value type byte.
    /// </summary>
    [ClassNiceName("Delete factory acquired: diff pressure")]
    [ModbusWriteCmd(ModBusCommand.DeleteAcquiredFactory)]
    [FirmwareIdIdentify(FirmwareID.Clip_DiffPress)]
    public class DeleteAcquiredDataFactoryDiffPressure_Clip : DeleteAcquiredDataFactory_Clip, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType { get { return MeasurePointType.DiffPressure; } }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                // The cast turns the overridden enum into a single byte, so this frame leads with
                // the differential-pressure type.
                ms.Write((byte)ValueType);
                ms.Write(Index);
                ms.Write(GetAdjustInfo);
                ms.Write(DeleteIndex);
                return ms.ToArray();
            }
        }
    }
}
