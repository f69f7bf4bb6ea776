/*
 * Data-free classes for the PairToServiceMode RF write: neither concrete class has a serializer,
 * so only their attributes select the command and the firmware IDs it applies to.
 */
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.RfPairToServiceMode
{
    [ClassNiceName("Pair to service channel")]
    public abstract class RfPairToServiceModeData
    {
    }

    [RfWriteCommand(Enums.RfCommand.PairToServiceMode)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfLogger)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfLoggerAdc)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfDisplay)]
    public class RfPairToServiceModeData_RfLogger : RfPairToServiceModeData
    {
    }

    /// <summary>
    /// Same command as the RfLogger variant; only the firmware list differs, covering the mini
    /// logger family and RfLoggerPT100.
    /// </summary>
    [RfWriteCommand(Enums.RfCommand.PairToServiceMode)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLogger)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerDi)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerAdc)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerLight)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerIxdalinBT)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfLoggerPT100)]
    public class RfPairToServiceModeData_RfMiniLogger : RfPairToServiceModeData
    {
    }
}
