/*
 * Defines Clip delete-acquired requests for differential pressure and CO2. The shared base pins
 * Index and adjust info to 0, so each serialized frame varies only in value type and the
 * caller-set DeleteIndex.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.DeleteAcquiredUser
{
  /// <summary>
  /// Base class (not used in devices)
  /// </summary>
  public abstract class DeleteAcquiredDataUser_Clip : DeleteAcquiredDataUser
  {
    // Not supportet (fix = 0)
    public override byte Index { get => 0; set { } }

    // Not supportet (fix = 0)
    public override byte GetAdjustInfo { get => 0; }

    /// <summary>
    /// The only byte the caller controls; it is written last in the frame.
    /// </summary>
    public override byte DeleteIndex { get; set; }
  }
 

  [ClassNiceName("Delete user acquired: diff pressure")]
  [ModbusWriteCmd(ModBusCommand.DeleteAcquired)]
  [FirmwareIdIdentify(FirmwareID.Clip_DiffPress)]
  public class DeleteAcquiredDataUserDiffPressure_Clip : DeleteAcquiredDataUser_Clip, ISerializeWriteParameter
  {
    public override MeasurePointType ValueType { get => MeasurePointType.DiffPressure; }

    public byte[] SerializeWriteParameter()
    {
      using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
      {
        // Field order is value type, index, adjust info, delete index; with the base's fixed
        // zeros, a DiffPressure request differs from a CO2 one only in this first byte.
        ms.Write((byte)ValueType);
        ms.Write(Index);
        ms.Write(GetAdjustInfo);
        ms.Write(DeleteIndex);
        return ms.ToArray();
      }
    }
  }

  [ClassNiceName("Delete user acquired: CO2")]
  [ModbusWriteCmd(ModBusCommand.DeleteAcquired)]
  [FirmwareIdIdentify(FirmwareID.Clip_CO2)]
  public class DeleteAcquiredDataUserCO2_Clip : DeleteAcquiredDataUser_Clip, ISerializeWriteParameter
  {
    public override MeasurePointType ValueType { get => MeasurePointType.CO2; }
    public byte[] SerializeWriteParameter()
    {
      using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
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
