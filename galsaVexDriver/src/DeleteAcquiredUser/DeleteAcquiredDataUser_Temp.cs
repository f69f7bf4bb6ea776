/*
 * Serializes a temperature delete-acquired request whose Index, unlike in the Clip and probe
 * variants, is a stored, settable value, written together with the value type, zero adjust info
 * and DeleteIndex.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.DeleteAcquiredUser
{
  [ClassNiceName("Delete user acquired")]
  [ModbusWriteCmd(ModBusCommand.DeleteAcquired)]
  [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
  [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
  [FirmwareIdIdentify(FirmwareID.WifiLogger)]
  public class DeleteAcquiredDataUser_Temp : DeleteAcquiredDataUser, ISerializeWriteParameter
  {
    public override MeasurePointType ValueType { get => MeasurePointType.Temp; }

    public override byte Index { get; set; }

    // Not supportet (fix = 0)
    public override byte GetAdjustInfo { get => 0; }

    public override byte DeleteIndex { get; set; }

    public byte[] SerializeWriteParameter()
    {
      using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
      {
        // Order is value type, index, adjust info, delete index; unlike the RF logger ADC frame,
        // no timeout or adjust command comes before it.
        ms.Write((byte)ValueType);
        ms.Write(Index);
        ms.Write(GetAdjustInfo);
        ms.Write(DeleteIndex);
        return ms.ToArray();
      }
    }
  }
}
