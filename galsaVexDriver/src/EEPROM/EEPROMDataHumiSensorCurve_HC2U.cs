  /*
   * Same humidity sensor curve for the HC2A firmware IDs, stored at EEPROM address 831 instead of
   * 767.
   */
  using galsaVex.Attributes;
  using galsaVex.Enums;

  namespace galsaVex.Driver.EEPROM
  {
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HC2AHeated)]
    public class EEPROMDataHumiSensorCurve_HC2U : EEPROMDataHumiSensorCurve_HC2A
    {
      protected override int EepromAddress { get { return 831; } }
    }
  }
