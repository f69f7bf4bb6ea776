/*
 * Each device test is modelled as an abstract class that fixes its TestCommand sub-code and holds
 * the test's parameters. One or more concrete classes, tagged with FirmwareIdIdentify attributes,
 * turn those values into the bytes sent with the Modbus or RF Test command. Every serializer shown
 * writes the TestCommand, cast to byte, as its first byte and then appends the parameters in a
 * fixed order, so the wire layout depends on that order. A few classes also read an answer back
 * into State, Status or ServerTime. The shared stream helpers Write, ReadBYTE, ReadUInt and
 * ReadDateTime do the encoding, and each argument's static type picks the Write overload.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    /// <summary>
    /// Test class.
    /// </summary>
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    public class TestDataResetMeasureChip_HCD_IC : TestDataResetMeasureChip, ISerializeWriteParameter
    {
        /// <summary>
        /// Builds a one-byte payload that holds only the inherited TestCommand cast to byte,
        /// because this reset test takes no parameters.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            // ToArray copies exactly the bytes written so far, so the returned array stays valid
            // after the using block disposes the stream.
            using (var stream = new MemoryStream())
            {
                // Casting the enum to byte keeps only its low eight bits, so a sub-code must fit
                // in one byte for the device to receive the intended test.
                stream.Write((byte)this.TestCommand);

                return stream.ToArray();
            }
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Reset to default Properties")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataResetProperties : TestData
    {
        private const byte ResetPropertiesTestNumber = 54;

        /// <summary>
        /// The concrete subclass below inherits this sub-code unchanged, so the attribute-selected
        /// subclass decides only how the bytes are laid out.
        /// </summary>
        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.SetDefaultProperties; } }

    }

    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    public class TestDataReset_Properties : TestDataResetProperties, ISerializeWriteParameter
    {
        /// <summary>
        /// Gives the same single-byte layout as the measure-chip reset, built directly as an array
        /// because nothing follows the command byte.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            return new byte[] { (byte)TestCommand };
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Reset to Factory defaults")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataResetToFactoryDefaults : TestData
    {
        /// <summary>
        /// This value is the only thing that tells the device's Test command to reset to factory
        /// defaults rather than system defaults, since both payloads are one byte.
        /// </summary>
        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.ResetToFactoryDefaults; } }

    }

    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    [FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
    public class TestDataResetToFactoryDefaults_WifiLogger : TestDataResetToFactoryDefaults, ISerializeWriteParameter
    {
        public byte[] SerializeWriteParameter()
        {
            // The payload is one command byte with no parameters.
            return new byte[] { (byte)TestCommand };
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Reset to System defaults")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataResetToSystemDefaults : TestData
    {
        /// <summary>
        /// This sub-code separates the system-defaults reset from the factory-defaults reset above,
        /// which has an identical one-byte layout.
        /// </summary>
        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.ResetToSystemDefaults; } }

    }

    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    [FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
    public class TestDataResetToSystemDefaults_WifiLogger : TestDataResetToSystemDefaults, ISerializeWriteParameter
    {
        public byte[] SerializeWriteParameter()
        {
            // The payload is one command byte with no parameters.
            return new byte[] { (byte)TestCommand };
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Set analog output")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataSetAnalogOutput : TestData
    {
        private const byte SetAnalogOutputTestNumber = 44;

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.SetOutputValue; } }

        public DacNumber Output { get; set; }

        public OutputRange Range { get; set; }

        public EnableDisabeDac Enable { get; set; }

        /// <summary>
        /// Selects how Value is encoded in SerializeWriteParameter: as a float when it equals
        /// CountsFloat.Float, otherwise as a truncated int.
        /// </summary>
        public CountsFloat CountsFloat { get; set; }

        /// <summary>
        /// Value is kept as a float even in counts mode, where only its integer part is sent.
        /// </summary>
        public float Value { get; set; }

        /// <summary>
        /// Holds the result bits from the device's answer; the setter is protected so that only the
        /// deserializer changes it.
        /// </summary>
        public byte State { get; protected set; }

        /// <summary>
        /// Tests bit 0 of State. For example, State 0x05 gives WrongDac true, WrongRange false and
        /// UnknownError true.
        /// </summary>
        public bool WrongDac { get { return (this.State & 0x01) > 0; } }

        /// <summary>
        /// Tests bit 1 (0x02) of State.
        /// </summary>
        public bool WrongRange { get { return (this.State & 0x02) > 0; } }

        /// <summary>
        /// Tests bit 2 (0x04) of State; these three flags ignore all higher bits.
        /// </summary>
        public bool UnknownError { get { return (this.State & 0x04) > 0; } }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [FirmwareIdIdentify(FirmwareID.HF5A_Kabel)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    public class TestDataSetAnalogOutput_Hf5akabel : TestDataSetAnalogOutput, ISerializeWriteParameter
    {
        /// <summary>
        /// Writes the command, Output, Range, Enable and the CountsFloat mode byte, then Value in
        /// the form that the fifth (mode) byte names.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var stream = new MemoryStream())
            {
                stream.Write((byte)this.TestCommand);
                // Each enum is cast to byte so that the byte overload of Write is chosen whatever
                // the enum's underlying type is.
                stream.Write((byte)this.Output);
                stream.Write((byte)this.Range);
                stream.Write((byte)this.Enable);
                stream.Write((byte)this.CountsFloat);

                // Any mode other than Float, including an undefined enum value, takes the integer
                // branch.
                if (this.CountsFloat == CountsFloat.Float)
                {
                    stream.Write(this.Value);
                }
                else
                {
                    // The cast truncates toward zero. For example, 12.7 is sent as 12 and -3.9 as
                    // -3.
                    stream.Write((int)this.Value);
                }

                return stream.ToArray();
            }
        }

        /// <summary>
        /// Only the first byte of the answer is read, into State; any further bytes are ignored,
        /// and the WrongDac, WrongRange and UnknownError flags decode it.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            {
                this.State = stream.ReadBYTE();
            }
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Set digital output")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataSetDigitalOutput : TestData
    {
        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.SetDigitalOutput; } }

        public byte Output { get; set; }

        public bool Enable { get; set; }
    }

    [FirmwareIdIdentify(FirmwareID.LanDo)]
    public class TestDataSetDigitalOutput_LanDo : TestDataSetDigitalOutput, ISerializeWriteParameter
    {
        /// <summary>
        /// Writes the command byte, then the output number as a raw byte, then Enable through the
        /// bool overload of Write.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var stream = new MemoryStream())
            {
                stream.Write((byte)this.TestCommand);
                stream.Write(this.Output);
                stream.Write(this.Enable);

                return stream.ToArray();
            }
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Set display test mode")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataSetDisplayTestMode : TestData
    {
        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.SetDisplayTestMode; } }

        /// <summary>
        /// The serializer sends Mode cast to byte, so its values must fit in one byte.
        /// </summary>
        public TestCommand_DisplayTestMode Mode { get; set; }
    }

    [FirmwareIdIdentify(FirmwareID.LanDisplay)]
    public class TestDataSetDisplayTestMode_LanDevices : TestDataSetDisplayTestMode, ISerializeWriteParameter
    {
        /// <summary>
        /// Writes two bytes: the command, then the display test mode.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var stream = new MemoryStream())
            {
                stream.Write((byte)this.TestCommand);
                stream.Write((byte)this.Mode);

                return stream.ToArray();
            }
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Set display test mode")]
    [RfWriteCommand(Enums.RfCommand.Test)]
    public abstract class TestDataSetDisplayTestModeRf : TestDataRf
    {
        /// <summary>
        /// This class uses the RF sub-code enum and RF Test command attribute, but its serializer
        /// writes the same two bytes as the Modbus version: command, then Mode.
        /// </summary>
        public override TestCommand_Rf TestCommand { get { return TestCommand_Rf.SetDisplayTestMode; } }

        public TestCommand_DisplayTestMode Mode { get; set; }
    }

    [FirmwareIdIdentify(FirmwareID.RfDisplay)]
    public class TestDataSetDisplayTestModeRf_RfDevices : TestDataSetDisplayTestModeRf, ISerializeWriteParameter
    {
        public byte[] SerializeWriteParameter()
        {
            using (var stream = new MemoryStream())
            {
                stream.Write((byte)this.TestCommand);
                stream.Write((byte)this.Mode);

                return stream.ToArray();
            }
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Set heating")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataSetHeating : TestData
    {
        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.SetHeating; } }

        /// <summary>
        /// The heating value is sent unchanged as one raw byte after the command.
        /// </summary>
        public byte Heating { get; set; }
    }

    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    public class TestDataSetHeating_HCD_LDP : TestDataSetHeating, ISerializeWriteParameter
    {
        public byte[] SerializeWriteParameter()
        {
            using (var stream = new MemoryStream())
            {
                stream.Write((byte)this.TestCommand);
                stream.Write(this.Heating);

                return stream.ToArray();
            }
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Set load factor")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataSetLoadFactor : TestData, ISerializeWriteParameter, IDeserializeWriteAnswer
    {
        /// <summary>
        /// Unlike the other tests here, serialization lives in this abstract class; the subclasses
        /// only give CommandByte a typed view.
        /// </summary>
        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.SetLoadFactor; } }

        public byte DacNumber { get; set; }
        /// <summary>
        /// Raw byte behind each subclass's Command property; it is protected so that only a
        /// subclass chooses which enum it represents.
        /// </summary>
        protected byte CommandByte { get; set; }
        public float LoadFactor { get; set; }

        public AdjustFlag State { get; protected set; }

        /// <summary>
        /// Writes the command, the DAC number byte, CommandByte, and then LoadFactor through the
        /// float overload of Write.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var stream = new MemoryStream())
            {
                stream.Write((byte)this.TestCommand);
                stream.Write(this.DacNumber);
                stream.Write(this.CommandByte);
                stream.Write(this.LoadFactor);

                return stream.ToArray();
            }
        }

        /// <summary>
        /// Skips the first answer byte and casts the second to AdjustFlag. The cast does not check
        /// range, so an unknown value stays in State as a plain number.
        /// </summary>
        public void DeserializeWriteAnswer(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            {
				// first byte = this.Command  
                stream.ReadBYTE();
                this.State = (AdjustFlag)stream.ReadBYTE();
            }
        }
    }

    [FirmwareIdIdentify(FirmwareID.HF5A_Kabel)]
    public class TestDataSetLoadFactor_Hf5akabel : TestDataSetLoadFactor
    {
        /// <summary>
        /// The getter and setter cast between AdjustClear and the shared byte, so a value set here
        /// is what SerializeWriteParameter sends as the third byte.
        /// </summary>
        public AdjustClear Command { get { return (AdjustClear)this.CommandByte; } set { this.CommandByte = (byte)value; } }
    }

    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    public class TestDataSetLoadFactor_Hf3a : TestDataSetLoadFactor
    {
        /// <summary>
        /// Views the same shared byte as AdjustClearLoadFactor; the two subclasses differ only in
        /// which enum names that byte.
        /// </summary>
        public AdjustClearLoadFactor Command { get { return (AdjustClearLoadFactor)this.CommandByte; } set { this.CommandByte = (byte)value; } }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Set measure chip on/off")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataSetMeasureChip : TestData
    {
        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.SetMeasureChip; } }

        public bool Enabled { get; set; }
    }

    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    public class TestDataSetMeasureChip_HCD_IC : TestDataSetMeasureChip, ISerializeWriteParameter
    {
        /// <summary>
        /// Writes the command byte, then Enabled through the bool overload of Write.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var stream = new MemoryStream())
            {
                stream.Write((byte)this.TestCommand);
                stream.Write(this.Enabled);

                return stream.ToArray();
            }
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Set Simulation Type")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataSetSimulationType : TestData
    {
        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.SetSimulationType; } }

        public SimDevType SimType { get; set; }
    }

    [FirmwareIdIdentify(FirmwareID.ServiceClip)]
    public class TestDataSetSimulationType_ServiceClip : TestDataSetSimulationType, ISerializeWriteParameter
    {
        /// <summary>
        /// Writes the command byte, then SimType cast to byte.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var stream = new MemoryStream())
            {
                stream.Write((byte)this.TestCommand);
                stream.Write((byte)this.SimType);

                return stream.ToArray();
            }
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Set VDD_EN operation")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataSetVDDENOperation : TestData
    {
        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.SetVDDENOperation; } }

        /// <summary>
        /// With byte as the underlying type, the serializer's cast is lossless: Normal is sent as 0
        /// and AlwaysOn as 1.
        /// </summary>
        public enum VDDENOperation : byte
        {
            Normal = 0,

            AlwaysOn = 0x01
        }

        public VDDENOperation Operation { get; set; }
    }

    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    [FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
    public class TestDataSetVDDENOperation_WifiLogger : TestDataSetVDDENOperation, ISerializeWriteParameter
    {
        /// <summary>
        /// Writes the command byte, then the chosen operation byte.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var stream = new MemoryStream())
            {
                stream.Write((byte)this.TestCommand);
                stream.Write((byte)this.Operation);

                return stream.ToArray();
            }
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Simulate counts")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataSimCounts : TestData
    {
        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.SimCounts; } }

        public MeasurePointType Measurepoint { get; set; }

        /// <summary>
        /// Being a ushort, this value is limited to 0 through 65535 counts per request.
        /// </summary>
        public ushort Value { get; set; }
    }

    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    public class TestDataSimCounts_Probe : TestDataSimCounts, ISerializeWriteParameter
    {
        /// <summary>
        /// Writes the command byte, the measure point cast to byte, and then Value through the
        /// ushort overload of Write.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var stream = new MemoryStream())
            {
                stream.Write((byte)this.TestCommand);
                stream.Write((byte)this.Measurepoint);
                stream.Write(this.Value);

                return stream.ToArray();
            }
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Sleep")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataSleep : TestData
    {
        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.Sleep; } }

        /// <summary>
        /// Being a ushort, this value is limited to 65535.
        /// </summary>
        public ushort SleepDurationMiliseconds { get; set; }
    }

    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    [FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
    public class TestDataSleep_WifiLogger : TestDataSleep, ISerializeWriteParameter
    {
        /// <summary>
        /// Writes the command byte, then the duration through the ushort overload of Write.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var stream = new MemoryStream())
            {
                stream.Write((byte)this.TestCommand);
                stream.Write(this.SleepDurationMiliseconds);

                return stream.ToArray();
            }
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Start SoftAp mode")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataStartSoftApMode : TestData
    {
        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.StartSoftApMode; } }

        public bool EnableAp { get; set; }
    }

    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    [FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
    public class TestDataStartSoftAp_WifiLogger : TestDataStartSoftApMode, ISerializeWriteParameter
    {
        /// <summary>
        /// Writes the command byte, then EnableAp through the bool overload of Write.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var stream = new MemoryStream())
            {
                stream.Write((byte)this.TestCommand);
                stream.Write(this.EnableAp);

                return stream.ToArray();
            }
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Watchdog")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataWatchdog : TestData
    {
        /// <summary>
        /// This test carries no parameters, so its payload is only the sub-code byte.
        /// </summary>
        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.Watchdog; } }
    }

    [FirmwareIdIdentify(FirmwareID.LanAdc)]
    [FirmwareIdIdentify(FirmwareID.LanLogger)]
    [FirmwareIdIdentify(FirmwareID.LanAdc)]
    [FirmwareIdIdentify(FirmwareID.LanGateway)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
    [FirmwareIdIdentify(FirmwareID.LanDo)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerD)]
    [FirmwareIdIdentify(FirmwareID.LanDisplay)]
    public class TestDataWatchdog_LanDevices : TestDataWatchdog, ISerializeWriteParameter
    {
        /// <summary>
        /// Sends a single command byte; the same payload serves every firmware ID listed above.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            return new byte[] { (byte)TestCommand };
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Hardware Watchdog")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataWatchdog2 : TestData
    {
        /// <summary>
        /// Running is 0, the enum default, so Status reads Running on a new object until
        /// SerializeWriteParameter sets it to Undefined.
        /// </summary>
        public enum WatchdogStatus
        {
            Running = 0,

            WriteProtected,

            WriteProtectedPaired,

            Undefined
        }

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.Watchdog2; } }

        public WatchdogStatus Status { get; set; }
    }

    [FirmwareIdIdentify(FirmwareID.LanAdc)]
    [FirmwareIdIdentify(FirmwareID.LanLogger)]
    [FirmwareIdIdentify(FirmwareID.LanAdc)]
    [FirmwareIdIdentify(FirmwareID.LanGateway)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
    [FirmwareIdIdentify(FirmwareID.LanDo)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerD)]
    [FirmwareIdIdentify(FirmwareID.LanDisplay)]
    public class TestDataWatchdog2_LanDevices : TestDataWatchdog2, ISerializeWriteParameter
    {
        /// <summary>
        /// Setting Status to Undefined before building the request means that an answer matching
        /// none of the cases in DeserializeReadAnswer leaves Undefined instead of a result from an
        /// earlier run.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            this.Status = WatchdogStatus.Undefined;

            return new byte[] { (byte)TestCommand };
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            {
                // If the first answer byte is 0x60, the status is Running and nothing more is
                // read.
                var command = stream.ReadBYTE();

                if (command == 0x60)
                {
                    this.Status = WatchdogStatus.Running;
                }
                else
                {
                    // The second byte is read only when the first byte is not 0x60.
                    var exception = stream.ReadBYTE();

                    // Only 0x03 and 0x04 are mapped; any other value leaves Status as it was,
                    // which is Undefined after a serialize.
                    if (exception == 0x03)
                    {
                        this.Status = WatchdogStatus.WriteProtected;
                    }
                    else if (exception == 0x04)
                    {
                        this.Status = WatchdogStatus.WriteProtectedPaired;
                    }
                }
            }
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: WebService Connection")]
    [ModbusReadCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataWebService : TestData
    {
        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.TestWebService; } }

        public DateTime ServerTime { get; set; }

        /// <summary>
        /// True unless the first value of the answer equals uint.MaxValue; in that case ServerTime
        /// keeps its previous value.
        /// </summary>
        public bool Status { get; set; }
    }

    [FirmwareIdIdentify(FirmwareID.LanLogger)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerD)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerNTC)]
    [FirmwareIdIdentify(FirmwareID.LanGateway)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [AddTimeout(4500)]
    public class TestDataWebService_LanDevices : TestDataWebService, ISerializeReadParameter, IDeserializeReadAnswer
    {
        /// <summary>
        /// The read request carries only the command byte.
        /// </summary>
        public byte[] SerializeReadParameter()
        {
            return new byte[] { (byte)TestCommand };
        }

        /// <summary>
        /// The first value is read as a uint, and uint.MaxValue marks failure. Otherwise the same
        /// leading bytes are decoded again as the server time.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            {
                var test = stream.ReadUInt();

                // Comparing with less than uint.MaxValue is equivalent to comparing for
                // inequality, so every other value counts as success.
                this.Status = test < uint.MaxValue;

                if (this.Status)
                {
                    // Rewinding is needed because ReadUInt consumed the leading bytes; without it,
                    // ReadDateTime would start after them and decode the wrong data.
                    stream.Position = 0; // reset stream

                    this.ServerTime = stream.ReadDateTime();
                }
            }
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Write battery")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataWriteBattery : TestData
    {
        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.WriteBattery; } }

        /// <summary>
        /// The battery value is sent as one raw byte after the command byte.
        /// </summary>
        public byte Battery { get; set; }
    }

    [FirmwareIdIdentify(FirmwareID.LanLogger)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerD)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerNTC)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.RfLogger)]
    public class TestDataWriteBattery_LanDevices : TestDataWriteBattery, ISerializeWriteParameter
    {
        /// <summary>
        /// Writes two bytes: the command, then Battery.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var stream = new MemoryStream())
            {
                stream.Write((byte)this.TestCommand);
                stream.Write(this.Battery);

                return stream.ToArray();
            }
        }
    }

	/// <summary>
    /// Test class.
    /// </summary>
    [ClassNiceName("Test: Write battery")]
    [RfWriteCommand(Enums.RfCommand.Test)]
    public abstract class TestDataWriteBatteryRf : TestDataRf
    {
        /// <summary>
        /// This class uses the RF sub-code enum, but the payload is built the same way as the
        /// Modbus version: command byte, then Battery.
        /// </summary>
        public override TestCommand_Rf TestCommand { get { return TestCommand_Rf.WriteBattery; } }

        public byte Battery { get; set; }
    }

    [FirmwareIdIdentify(FirmwareID.RfLogger)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    public class TestDataWriteBattery_RfDevices : TestDataWriteBatteryRf, ISerializeWriteParameter
    {
        /// <summary>
        /// Writes two bytes: the RF command, then Battery.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var stream = new MemoryStream())
            {
                stream.Write((byte)this.TestCommand);
                stream.Write(this.Battery);

                return stream.ToArray();
            }
        }
    }
}
