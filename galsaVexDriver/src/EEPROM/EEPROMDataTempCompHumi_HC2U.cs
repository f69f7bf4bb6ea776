  /*
   * Relocates the inherited temperature compensation data for the HC2A firmware IDs: its info
   * block to EEPROM address 3008 and its TK data to 3136.
   */
  using galsaVex.Attributes;
  using galsaVex.Enums;

  namespace galsaVex.Driver.EEPROM
  {
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HC2AHeated)]
    public class EEPROMDataTempCompHumi_HC2U : EEPROMDataTempCompHumi_HC2A
    {
      protected override int EepromAddressInfos { get { return 3008; } }
      protected override int EepromAddressTkData { get { return 3136; } }
    }
  }
