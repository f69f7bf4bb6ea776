/*
 * Builds and parses the payloads for the standalone-gateway operations, all of which use the same
 * Modbus SAG command. Each class has its own SAGCommand byte. Every write request and read request
 * puts that byte first, then the class's fields in a fixed order. The matching parser walks the
 * same order, so reordering a field on one side breaks the other. Each parser whose counterpart
 * serializer starts with the command byte reads and drops one leading byte. The read answers of
 * the device-info, measure-point and poll classes have no such byte.
 */
using System;
using System.Collections.Generic;
using System.IO;

using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.PlattformImplementations;

namespace galsaVex.Driver.SAG
{
    /// <summary>
    /// Adds a device whose whole configuration is sent as an XML-serialized AddDeviceConfig after
    /// the command byte, not as packed binary fields.
    /// </summary>
    [ClassNiceName("SAG: Add device")]
    [ModbusWriteCmd(ModBusCommand.SAGCommand)]
    [FirmwareIdIdentify(FirmwareID.StandAloneGateway)]
    [AddTimeout(1000)]
    public class AddDeviceData : _SAGData, ISerializeWriteParameter, IDeserializeReadAnswer
    {
        public override byte SAGCommand => 100;
        public AddDeviceConfig AddDevice { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new MemoryStream())
            {
                // The command byte must come first, because the answer parser drops exactly one
                // leading byte before treating the rest as XML.
                ms.Write(SAGCommand);
                var bdata = OSImpl.XMLSerialization.XMLSerialize(true, AddDevice);
                ms.Write(bdata);
                return ms.ToArray();
            };
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                // Drops the leading command byte so the rest of the stream is exactly the XML
                // payload.
                ms.ReadBYTE();
                // Length minus Position takes every byte left, so nothing may follow the XML.
                var bdata = ms.ReadByteArray(ms.Length - ms.Position);
                // AddDevice is replaced by a newly deserialized object, not updated in place.
                AddDevice = OSImpl.XMLSerialization.XMLDeSerialize<AddDeviceConfig>(true, bdata);
            }
        }
    }

    /// <summary>
    /// Registers an RF device from packed binary fields: serial, description, RF address, interval,
    /// then the measure points as type/index byte pairs.
    /// </summary>
    [ClassNiceName("SAG: Add rf device")]
    [ModbusWriteCmd(ModBusCommand.SAGCommand)]
    [FirmwareIdIdentify(FirmwareID.StandAloneGateway)]
    [AddTimeout(1000)]
    public class AddRfDeviceData : _SAGData, ISerializeWriteParameter, IDeserializeReadAnswer
    {
        public override byte SAGCommand => 4;
        public uint Serial { get; set; }
        public string Description { get; set; }
        public byte RfAddress { get; set; }
        public ushort Interval { get; set; }
        public List<SearchResult.MeasurePoint> Points { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new MemoryStream())
            {
                ms.Write(SAGCommand);
                ms.Write(Serial);
                // The description is sent as a one-byte length followed by its UTF-8 bytes.
                ms.WriteWithLengthByte(Description);
                ms.Write(RfAddress);
                ms.Write(Interval);
                // Points must be non-null and hold at most 255 entries, because its count goes out
                // as a single byte while the loop writes every entry; each point then takes two
                // bytes, type first.
                ms.Write((byte)Points.Count);
                foreach (var point in Points)
                {
                    ms.Write((byte)point.PointType);
                    ms.Write((byte)point.PointIndex);
                }
                return ms.ToArray();
            };
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                // Drops the command byte; the reads that follow use the exact order of
                // SerializeWriteParameter.
                ms.ReadBYTE();
                Serial = ms.ReadUInt();
                // The inner ReadBYTE runs before ReadString is called and supplies the length of
                // the description that follows.
                Description = ms.ReadString(ms.ReadBYTE());
                RfAddress = ms.ReadBYTE();
                Interval = ms.ReadUShort();
                // Points is always replaced with a new list, which stays empty when the count byte
                // is zero.
                Points = new List<SearchResult.MeasurePoint>();
                var pointCount = ms.ReadBYTE();
                for (var i = 0; i < pointCount; i++)
                    Points.Add(new SearchResult.MeasurePoint { PointType = (MeasurePointType)ms.ReadBYTE(), PointIndex = ms.ReadBYTE() });
            }
        }
    }

    /// <summary>
    /// Changes the stored description and interval of a device chosen by its long id; the layout is
    /// command byte, id, length-prefixed description, interval.
    /// </summary>
    [ClassNiceName("SAG: Change device descrption and interval")]
    [ModbusWriteCmd(ModBusCommand.SAGCommand)]
    [FirmwareIdIdentify(FirmwareID.StandAloneGateway)]
    public class ChangeDeviceDescriptionAndIntervalData : _SAGData, ISerializeWriteParameter, IDeserializeReadAnswer
    {
        public override byte SAGCommand => 102;
        public long ChangeDeviceId { get; set; }
        public string DeviceDescription { get; set; }
        public ushort DeviceInterval { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new MemoryStream())
            {
                ms.Write(SAGCommand);
                ms.Write(ChangeDeviceId);
                ms.WriteWithLengthByte(DeviceDescription);
                ms.Write(DeviceInterval);

                return ms.ToArray();
            }
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                // Drops the command byte before reading the id, description and interval in write
                // order.
                ms.ReadBYTE();
                ChangeDeviceId = ms.ReadLong();
                DeviceDescription = ms.ReadString(ms.ReadBYTE());
                DeviceInterval = ms.ReadUShort();
            }
        }
    }

    /// <summary>
    /// Deletes a device by its long id; the answer is parsed as the command byte followed by that
    /// id.
    /// </summary>
    [ClassNiceName("SAG: Delete device")]
    [ModbusWriteCmd(ModBusCommand.SAGCommand)]
    [FirmwareIdIdentify(FirmwareID.StandAloneGateway)]
    [AddTimeout(1000)]
    public class DeletedDeviceData : _SAGData, ISerializeWriteParameter, IDeserializeReadAnswer
    {
        public override byte SAGCommand => 101;
        public long DeleteDeviceId { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new MemoryStream())
            {
                ms.Write(SAGCommand);
                ms.Write(DeleteDeviceId);
                return ms.ToArray();
            };
        }
        public void DeserializeReadAnswer(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                ms.ReadBYTE();
                DeleteDeviceId = ms.ReadLong();
            }
        }
    }


    /// <summary>
    /// Reads one stored device by index: the request is the command byte plus DeviceIndex, and the
    /// answer is the full device record with no leading command byte. SerializeWriteParameter
    /// produces the record layout that DeserializeReadAnswer reads, and DeserializeWriteAnswer
    /// parses the request layout. Each write-side method therefore inverts a read-side one.
    /// </summary>
    [ClassNiceName("SAG: Read device info")]
    [ModbusReadCmd(ModBusCommand.SAGCommand)]
    [FirmwareIdIdentify(FirmwareID.StandAloneGateway)]
    public class DeviceInfoData : _SAGData, ISerializeReadParameter, IDeserializeReadAnswer, ISerializeWriteParameter, IDeserializeWriteAnswer
    {
        public override byte SAGCommand => 5;
        public byte DeviceIndex { get; set; }
        public long Id { get; set; }
        public uint Serial { get; set; }
        public string Description { get; set; }
        public byte Address { get; set; }
        public string Host { get; set; }
        public bool Slave { get; set; }
        public int Interval { get; set; }
        public SAG_SaveDeviceType Type { get; set; }
        public byte MeasurePointCount { get; set; }
        public DateTime LastUpdate { get; set; }
        public ushort ModbusStartAddress { get; set; }

        public byte[] SerializeReadParameter()
        {
            using (var ms = new MemoryStream())
            {
                ms.Write(SAGCommand);
                ms.Write(DeviceIndex);
                return ms.ToArray();
            };
        }
        
        public void DeserializeReadAnswer(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                // The answer starts directly with the id; unlike DeserializeWriteAnswer, no byte
                // is skipped here.
                Id = ms.ReadLong();
                Serial = ms.ReadUInt();
                Description = ms.ReadString(ms.ReadBYTE());
                Address = ms.ReadBYTE();
                // Host uses the same length-byte-then-text form as Description.
                Host = ms.ReadString(ms.ReadBYTE());
                Slave = ms.ReadBool();
                // Interval is an int here, read with ReadInt, while the add and change commands
                // carry it as a ushort.
                Interval = ms.ReadInt();
                // MeasurePointCount comes before Type; SerializeWriteParameter keeps that same
                // order.
                MeasurePointCount = ms.ReadBYTE();
                Type = (SAG_SaveDeviceType)ms.ReadBYTE();
                LastUpdate = ms.ReadDateTime();
                ModbusStartAddress = ms.ReadUShort();
            }
        }

        public void DeserializeWriteAnswer(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                // Drops the command byte and recovers only DeviceIndex, which inverts
                // SerializeReadParameter.
                ms.ReadBYTE();
                DeviceIndex = ms.ReadBYTE();
            }
        }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new MemoryStream())
            {
                // No command byte is written; the record starts with Id, exactly as
                // DeserializeReadAnswer expects.
                ms.Write(Id);
                ms.Write(Serial);
                ms.WriteWithLengthByte(Description);
                ms.Write(Address);
                ms.WriteWithLengthByte(Host);
                ms.Write(Slave);
                ms.Write(Interval);
                ms.Write(MeasurePointCount);
                ms.Write((byte)Type);
                ms.Write(LastUpdate);
                ms.Write(ModbusStartAddress);
                return ms.ToArray();
            };
        }
    }

    /// <summary>
    /// Turns pairing responses on or off with a single bool after the command byte; the answer's
    /// bool after the command byte is stored back into Enable.
    /// </summary>
    [ClassNiceName("SAG: Enable respond pairing")]
    [ModbusWriteCmd(ModBusCommand.SAGCommand)]
    [FirmwareIdIdentify(FirmwareID.StandAloneGateway)]
    [AddTimeout(1000)]
    public class EnableRespondPairingData : _SAGData, ISerializeWriteParameter, IDeserializeReadAnswer
    {
        public override byte SAGCommand => 1;
        public bool Enable { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new MemoryStream())
            {
                ms.Write(SAGCommand);
                ms.Write(Enable);
                return ms.ToArray();
            };
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                ms.ReadBYTE();
                Enable = ms.ReadBool();
            }
        }
    }
   
    /// <summary>
    /// Reads one measure point, addressed by DeviceId and MeasurePointIndex. As with
    /// DeviceInfoData, the answer has no leading command byte, and the write-side methods invert
    /// the read-side layouts.
    /// </summary>
    [ClassNiceName("SAG: Read measurepoint info")]
    [ModbusReadCmd(ModBusCommand.SAGCommand)]
    [FirmwareIdIdentify(FirmwareID.StandAloneGateway)]
    public class MeasurePointInfoData : _SAGData, ISerializeReadParameter, IDeserializeReadAnswer, ISerializeWriteParameter, IDeserializeWriteAnswer
    {
        public override byte SAGCommand => 6;
        public long DeviceId { get; set; }
        public byte MeasurePointIndex { get; set; }
        public long Id { get; set; }
        public MeasurePointType PointType { get; set; }
        public byte ProbeIndex { get; set; }
        public byte PointIndex { get; set; }
        public float LastValue { get; set; }
        public ushort ModbusStartAddress { get; set; }

        public byte[] SerializeReadParameter()
        {
            using (var ms = new MemoryStream())
            {
                ms.Write(SAGCommand);
                ms.Write(DeviceId);
                ms.Write(MeasurePointIndex);
                return ms.ToArray();
            };
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                Id = ms.ReadLong();
                PointType = (MeasurePointType)ms.ReadBYTE();
                ProbeIndex = ms.ReadBYTE();
                PointIndex = ms.ReadBYTE();
                LastValue = ms.ReadFloat();
                ModbusStartAddress = ms.ReadUShort();
            }
        }
        /// <summary>
        /// Parses a read-request layout: drops the command byte, then takes the device id and point
        /// index.
        /// </summary>
        public void DeserializeWriteAnswer(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                ms.ReadBYTE();
                DeviceId = ms.ReadLong();
                MeasurePointIndex = ms.ReadBYTE();
            }
        }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new MemoryStream())
            {
                ms.Write(Id);
                ms.Write((byte)PointType);
                ms.Write(ProbeIndex);
                ms.Write(PointIndex);
                ms.Write(LastValue);
                ms.Write(ModbusStartAddress);
                return ms.ToArray();
            };
        }
    }

    /// <summary>
    /// Polls for received RF init data: the request is the command byte alone, and the answer
    /// starts with a Found flag followed, only when that flag is set, by a nested RfInitRequestData
    /// payload.
    /// </summary>
    [ClassNiceName("SAG: Poll received init data")]
    [ModbusReadCmd(ModBusCommand.SAGCommand)]
    [FirmwareIdIdentify(FirmwareID.StandAloneGateway)]
    [AddTimeout(1000)]
    public class PollReceivedRfInitData : _SAGData, ISerializeReadParameter, IDeserializeReadAnswer, ISerializeWriteParameter, IDeserializeWriteAnswer
    {
        public override byte SAGCommand => 2;
        public bool Found { get; set; }
        public RfInit.RfInitRequestData Data { get; set; }

        public byte[] SerializeReadParameter()
        {
            using (var ms = new MemoryStream())
            {
                ms.Write(SAGCommand);
                return ms.ToArray();
            };
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                Found = ms.ReadBool();
                // When Found is false, Data is left untouched and keeps whatever object it held
                // before this call.
                if (Found)
                {
                    // Every byte after the flag goes to RfInitRequestData's own parser, so the
                    // nested layout is defined there, not here.
                    var remaining = ms.ReadByteArray(ms.Length - ms.Position);
                    Data = new RfInit.RfInitRequestData();
                    Data.DeserializeReadAnswer(remaining);
                }
            }
        }

        public void DeserializeWriteAnswer(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                // Only consumes the leading byte; a write answer sets no property.
                ms.ReadBYTE();
            }
        }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new MemoryStream())
            {
                ms.Write(Found);
                // Data must be non-null whenever Found is true, since its serialized bytes are
                // appended straight after the flag.
                if (Found)
                {
                    ms.Write(Data.SerializeWriteParameter());
                }
                return ms.ToArray();
            };
        }
    }
}
