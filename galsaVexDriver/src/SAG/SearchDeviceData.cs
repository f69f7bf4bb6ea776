/*
 * Runs SAG command 10, a device search on the stand-alone gateway. The read parameter encodes the
 * search criteria, and the read answer is an XML-serialized list of SearchResult objects stored in
 * Results. The write side is the reverse: Results goes out as XML, and the answer is parsed with
 * the criteria layout that SerializeReadParameter builds, leading command byte included.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.SAG
{
    [AddTimeout(1000)]
    [ModbusReadCmd(Enums.ModBusCommand.SAGCommand)]
    [FirmwareIdIdentify(Enums.FirmwareID.StandAloneGateway)]
    [ClassNiceName("SAG: Search Device")]
    public class SearchDeviceData : _SAGData, ISerializeReadParameter, IDeserializeReadAnswer, ISerializeWriteParameter, IDeserializeWriteAnswer
    {
        public override byte SAGCommand => 10;

        public Enums.SAG_SaveDeviceType DeviceType { get; set; }
        public Enums.SAG_AC3000SearchMode AC3000SearchMode { get; set; }
        public string Host { get; set; }
        public byte Address { get; set; }

        public List<SearchResult> Results { get; set; }

        public byte[] SerializeReadParameter()
        {
            using (var m = new MemoryStream())
            {
                m.Write(SAGCommand);
                m.Write((byte)DeviceType);
                m.Write((byte)AC3000SearchMode);
                // Host is prefixed by its UTF-8 byte count in one byte; a null Host is sent as
                // count 0 with no text.
                m.Write((byte)Encoding.UTF8.GetByteCount(Host ?? ""));
                m.Write(Encoding.UTF8.GetBytes(Host ?? ""));
                m.Write(Address);
                return m.ToArray();
            }
        }
        public void DeserializeReadAnswer(byte[] data) => Results = PlattformImplementations.OSImpl.XMLSerialization.XMLDeSerialize<List<SearchResult>>(true, data);

        public void DeserializeWriteAnswer(byte[] data)
        {
            using (var m = new MemoryStream(data))
            {
                // Skips the SAGCommand byte that leads the criteria layout.
                m.ReadBYTE();
                DeviceType = (Enums.SAG_SaveDeviceType)m.ReadBYTE();
                AC3000SearchMode = (Enums.SAG_AC3000SearchMode)m.ReadBYTE();
                // The length prefix is read first and passed to ReadString, mirroring the prefix
                // written by SerializeReadParameter.
                Host = m.ReadString(m.ReadBYTE());
                Address = m.ReadBYTE();
            }
        }
        public byte[] SerializeWriteParameter() => PlattformImplementations.OSImpl.XMLSerialization.XMLSerialize(true, Results);
    }
}
