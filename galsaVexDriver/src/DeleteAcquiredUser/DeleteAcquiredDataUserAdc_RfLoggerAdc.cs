/*
 * Builds the parameter frame for deleting user-acquired ADC data on an RF logger: timeout, adjust
 * command, value type, index, adjust info and delete index, in that order.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.DeleteAcquiredUser
{
  [ClassNiceName("Delete user acquired: adc")]
  [RfWriteCommand(RfCommand.Adjust)]
  [FirmwareIdIdentify(FirmwareID.RfLoggerAdc)]
  public class DeleteAcquiredDataUserAdc_RfLoggerAdc : DeleteAcquiredDataUser_RfLogger, ISerializeWriteParameter
  {
    public override MeasurePointType ValueType { get => MeasurePointType.Adc; }
    public byte[] SerializeWriteParameter()
    {
      using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
      {        
        ms.Write(TimeoutMs);
        ms.WriteByte((byte)AdjustCommand);
        ms.WriteByte((byte)ValueType);
        ms.WriteByte(Index);
        // Always 0 here, taken from the RF logger base class.
        ms.WriteByte(GetAdjustInfo);        
        ms.WriteByte(DeleteIndex);        
        return ms.ToArray();
      }
    }
  }
}
