/*
 * Defines probe delete-acquired requests for humidity and temperature. The base fixes Index and
 * adjust info at 0 and discards writes to Index, so only the value type and DeleteIndex vary. The
 * two classes carry the same firmware tags, except that only the temperature one lists TCD.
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
  public abstract class DeleteAcquiredDataUser_Probe : DeleteAcquiredDataUser
  {
    // Not supportet (fix = 0)
    public override byte Index { get => 0; set { } }

    // Not supportet (fix = 0)
    public override byte GetAdjustInfo { get => 0; }

    /// <summary>
    /// Caller-set byte written last in each frame; it is the only stored state of these requests.
    /// </summary>
    public override byte DeleteIndex { get; set; }
  }

  [ClassNiceName("Delete user acquired: humi")]
  [ModbusWriteCmd(ModBusCommand.DeleteAcquired)]
  [FirmwareIdIdentify(FirmwareID.HCD)]
  [FirmwareIdIdentify(FirmwareID.HCD_IC)]
  [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
  [FirmwareIdIdentify(FirmwareID.HC2A)]
  [FirmwareIdIdentify(FirmwareID.HF32A)]
  [FirmwareIdIdentify(FirmwareID.HF3A)]
  public class DeleteAcquiredDataUserHumi_Probe : DeleteAcquiredDataUser_Probe, ISerializeWriteParameter
  {
    public override MeasurePointType ValueType { get => MeasurePointType.Humi; }

    public byte[] SerializeWriteParameter()
    {
      using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
      {
        // Writes value type, index, adjust info and delete index in that order; Index and adjust
        // info always serialize as 0 here.
        ms.Write((byte)ValueType);
        ms.Write(Index);
        ms.Write(GetAdjustInfo);
        ms.Write(DeleteIndex);
        return ms.ToArray();
      }
    }
  }

  [ClassNiceName("Delete user acquired: temp")]
  [ModbusWriteCmd(ModBusCommand.DeleteAcquired)]
  [FirmwareIdIdentify(FirmwareID.HCD)]
  [FirmwareIdIdentify(FirmwareID.HCD_IC)]
  [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
  [FirmwareIdIdentify(FirmwareID.HC2A)]
  [FirmwareIdIdentify(FirmwareID.TCD)]
  [FirmwareIdIdentify(FirmwareID.HF32A)]
  [FirmwareIdIdentify(FirmwareID.HF3A)]
  public class DeleteAcquiredDataUserTemp_Probe : DeleteAcquiredDataUser_Probe, ISerializeWriteParameter
  {
    public override MeasurePointType ValueType { get => MeasurePointType.Temp; }

    public byte[] SerializeWriteParameter()
    {
      using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
      {
        // Same layout as the humidity request, differing only in the value type written first.
        ms.Write((byte)ValueType);
        ms.Write(Index);
        ms.Write(GetAdjustInfo);
        ms.Write(DeleteIndex);
        return ms.ToArray();
      }
    }
  }
}
