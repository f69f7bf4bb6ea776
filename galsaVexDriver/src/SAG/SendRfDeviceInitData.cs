/*
 * Runs SAG command 3, handing an RF device's serial, address and interval to the stand-alone
 * gateway and getting a boolean result. The write parameter and the read answer share one layout
 * (command byte, Serial, Address, Interval). The write answer and the read parameter share another
 * that holds only Result, so each pair of methods mirrors the other.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.SAG
{
    [AddTimeout(1000)]
    [ModbusWriteCmd(Enums.ModBusCommand.SAGCommand)]
    [FirmwareIdIdentify(Enums.FirmwareID.StandAloneGateway)]
    [ClassNiceName("SAG: Send RF init data")]
    public class SendRfDeviceInitData : _SAGData, ISerializeWriteParameter, IDeserializeWriteAnswer, IDeserializeReadAnswer, ISerializeReadParameter
    {
        public override byte SAGCommand => 3;

        public uint Serial { get; set; }
        public byte Address { get; set; }
        public ushort Interval { get; set; }

        public bool Result { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using (var m = new MemoryStream())
            {
                m.Write(SAGCommand);
                m.Write(Serial);
                m.Write(Address);
                m.Write(Interval);
                return m.ToArray();
            }
        }
        public void DeserializeWriteAnswer(byte[] data)
        {
            using (var m = new MemoryStream(data))
            {
                // Only the first value is read; the rest of the answer is ignored.
                Result = m.ReadBool();
            }
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (var m = new MemoryStream(data))
            {
                // Discards the leading command byte that SerializeWriteParameter writes.
                m.ReadBYTE();
                Serial = m.ReadUInt();
                Address = m.ReadBYTE();
                Interval = m.ReadUShort();
            }
        }

        public byte[] SerializeReadParameter()
        {
            using (var m = new MemoryStream())
            {
                m.Write(Result);
                return m.ToArray();
            }
        }
    }
}
