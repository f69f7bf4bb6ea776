/*
 * Defines byte-backed API frame identifiers and transmit status codes, so a received byte casts
 * straight to these enums. A byte that is not listed still casts, but it yields an unnamed value
 * for which Enum.IsDefined returns false.
 */
namespace galsaVex.Wireless.PortDriver
{
    public enum XbeeApiId : byte { Tx64 = 0x00, Tx16 = 0x01, AtCmd = 0x08, AtCmdQueueParam = 0x09, RtAtCmd = 0x17, Rx16 = 0x81, TxStatus = 0x89 }

    public enum XbeeTxStatus : byte { Standard = 0x00, 
                                      NoAckReceived = 0x01, 
                                      CCAFailure = 0x02, 
                                      TransmissionPurgedEndDeviceNotAvailable = 0x04, 
                                      NetworkAckFailure = 0x21,
                                      TransmissionFailedNetNotJoined = 0x22,
                                      InternalError = 0x31,
                                      TransmissionFailedResourceDepletion = 0x32,
                                      PayloadToLarge = 0x74}
}
