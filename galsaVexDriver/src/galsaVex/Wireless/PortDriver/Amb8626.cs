/*
 * Model-specific parts of the Amb8626 module driver: its service channel number and a
 * configuration class with default values that AmbBase can read and write over the port.
 * ReadConfig fills a fresh Amb8626Config through AmbBase.ReadConfig and returns null when the
 * reply is missing or the wrong size; it throws while the incoming reader is running.
 */
using System;

namespace galsaVex.Wireless.PortDriver
{
  public class Amb8626 : AmbBase
  {
    public override byte ServiceChannel { get { return 130; } }

    public Amb8626(Type portType, string portAddress) : base(portType, portAddress)
    { }

    public override AmberConfig ReadConfig()
    {
      Amb8626Config configReadData = new Amb8626Config();
      return ReadConfig(configReadData) ? configReadData : null;
    }
  }

  public class Amb8626Config : AmberConfig
  {
    /// <summary>
    /// Differs from Amb9625Config only in PhyPaPower (14) and PhyDefaultChannel (102).
    /// </summary>
    public override void ApplyDefaultConfig()
    {
      UartPkgMode = 0x00; //Small
      UartPkgSize = 128;
      UartRtsLimit = 112;
      UartExtChar = 10; //NewLine
      UartTimeout = 5;
      UartDiDelay = 0;
      MacNumRetrys = 0;
      MacAddrMode = 0x02; //Station-Mode with 16bit + 8bit Addr
      MacDefaultDestNetId = 0x00;
      MacDefaultDestAddrLsb = 0x00;
      MacDefaultDestAddrMsb = 0x00;
      MacDefaultSrcNetId = 0x01;
      MacDefaultSrcAddrLsb = 0xFE;
      MacDefaultSrcAddrMsb = 0x00;
      MacAckTimeout = 10;
      PhyPaPower = 14;
      PhyDefaultChannel = 102;
      OpMode = 0x10; //OP_MODE_MODEM
      CfgFlags = 0x021F;
      MiscEnMaxPwr = 0;
      //Defaults
      UartBaud = 115200;
      UartDataBits = 8;
      UartParity = 0;
      UartStoppBits = 1;
      RfCfgIdx = 0x00;
      RfCcaDisable = 1;
      RfCcaCheckTime = 5;
    }
  }
}
