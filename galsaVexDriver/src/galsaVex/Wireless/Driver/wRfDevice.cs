/*
 * Represents one wireless device and queues commands to it. A request is either a raw command byte
 * or an object whose read or write command attribute supplies the code, and each becomes a
 * PendingCommand in the device's concurrent queue. The Begin methods only enqueue. Results arrive
 * when the queue's consumer invokes a command's Callback with a status and the filled AnswerData.
 * For object requests, that path goes through EndReadCommand or EndWriteCommand, which decode the
 * answer into the same object. The device also keeps its latest serial, signal strength, address,
 * identification and measurement, and uses the identification to pick matching command types from
 * the assembly.
 */
using galsaVex.Attributes;
using galsaVex.Driver;
using galsaVex.Enums;
using galsaVex.Driver.Identify;
using galsaVex.Driver.Measurement;
using galsaVex.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace galsaVex.Wireless.Driver
{
    /// <summary>
    /// One queued request: a command byte, its serialized parameters, the answer bytes filled in on
    /// completion, and the callback that receives the outcome.
    /// </summary>
    public class PendingCommand
    {
        public byte Command { get; set; }
        /// <summary>
        /// Codes not defined in RfCommand read as ReadIdentify, so this never yields an undefined
        /// enum value, while Command keeps the raw byte.
        /// </summary>
        public RfCommand CommandType { get { return (Enum.IsDefined(typeof(RfCommand), Command) ? (RfCommand)Command : RfCommand.ReadIdentify); } }
        public int Retry { get; set; }
        public byte[] ParameterData { get; set; }
        public byte[] AnswerData { get; set; }
        public Action<wRfDevice.CommandStatus, PendingCommand> Callback { get; set; }

        /// <summary>
        /// Starts with empty parameter and answer arrays rather than null, and a retry count of 1.
        /// </summary>
        public PendingCommand()
        {
            ParameterData = new byte[0];
            AnswerData = new byte[0];
            Retry = 1;
        }

        /// <summary>
        /// Returns null when the object has no RfReadCommandAttribute, which BeginReadObject turns
        /// into CommandUnkown. Parameters are serialized here, when the command is created, not
        /// when it is sent.
        /// </summary>
        public static PendingCommand CreateRead(object cmdObj)
        {
            var cmd = new PendingCommand();
            var attr = AttributeHelper.GetObjAttribute<RfReadCommandAttribute>(cmdObj);
            if (attr != null)
            {
                cmd.Command = (byte)attr.Command;
                if (cmdObj is ISerializeReadParameter)
                {
                    cmd.ParameterData = (cmdObj as ISerializeReadParameter).SerializeReadParameter();
                }
                return cmd;
            }
            return null;
        }

        /// <summary>
        /// Write counterpart of CreateRead; objects without ISerializeWriteParameter keep the empty
        /// parameter array.
        /// </summary>
        public static PendingCommand CreateWrite(object cmdObj)
        {
            var cmd = new PendingCommand();
            var attr = AttributeHelper.GetObjAttribute<RfWriteCommandAttribute>(cmdObj);
            if (attr != null)
            {
                cmd.Command = (byte)attr.Command;
                if (cmdObj is ISerializeWriteParameter)
                {
                    cmd.ParameterData = (cmdObj as ISerializeWriteParameter).SerializeWriteParameter();
                }
                return cmd;
            }
            return null;
        }
    }

    public class wRfDevice
    {
        /// <summary>
        /// Negative values are failures. Enqueued only means the request was queued, and RxComplete
        /// is the one status that triggers answer deserialization.
        /// </summary>
        public enum CommandStatus : int
        {
            Undefined = -100,
            RxIncomplete = -5,
            RxTimeout = -4,
            RxError = -2,
            CommandUnkown = -1,
            Enqueued = 0,
            RxComplete = 1,
        }
        public uint Serial { get; private set; }
        public sbyte Rssi { get; private set; }
        public byte Address { get; private set; }
        public IdentifyData Identify { get; private set; }
        public MeasurementData Measure { get; private set; }
        /// <summary>
        /// Thread-safe FIFO of requests to this device; the methods here only add to it.
        /// </summary>
        public ConcurrentQueue<PendingCommand> PendingCommands { get; private set; }
        public event EventHandler MeasurementUpdated;

        public wRfDevice(uint serial)
        {
            Serial = serial;
            PendingCommands = new ConcurrentQueue<PendingCommand>();
            // -128 is the lowest sbyte value and stands as the signal strength until SetRssi is
            // called.
            Rssi = -128;
            Address = 0;
        }

        public void SetIdentify(IdentifyData iden)
        {
            Identify = iden;
        }

        public void SetSerial(uint serial)
        {
            Serial = serial;
        }

        public void SetRssi(sbyte rssi)
        {
            Rssi = rssi;
        }

        internal void SetAddress(byte addr)
        {
            Address = addr;
        }

        public void SetMeasurement(MeasurementData meas)
        {
            Measure = meas;
            // Measure is stored before the event fires, so handlers can read it from the sender;
            // the event args passed are null.
            MeasurementUpdated?.Invoke(this, null);
        }

        /// <summary>
        /// Raw variant: paramData goes out as given, and doneCallback receives only the status and
        /// answer bytes. Always returns Enqueued.
        /// </summary>
        public CommandStatus BeginCommand(byte cmd, byte[] paramData, Action<CommandStatus, byte[]> doneCallback)
        {
            var pendingCmd = new PendingCommand()
            {
                Command = cmd,
                ParameterData = paramData,
                Callback = new Action<CommandStatus, PendingCommand>((s, c) => { doneCallback(s, c.AnswerData); }),
            };
            PendingCommands.Enqueue(pendingCmd);
            return CommandStatus.Enqueued;
        }

        public CommandStatus BeginReadObject(object obj, Action<CommandStatus, object> callback)
        {
            var cmd = PendingCommand.CreateRead(obj);
            if (cmd != null)
            {
                // The closure captures obj, so the answer is decoded into the same instance the
                // caller passed in.
                cmd.Callback = new Action<CommandStatus, PendingCommand>((s, c) => { EndReadCommand(obj, s, c.AnswerData, callback); });
                PendingCommands.Enqueue(cmd);
                return CommandStatus.Enqueued;
            }
            return CommandStatus.CommandUnkown;
        }

        public CommandStatus BeginWriteObject(object obj, Action<CommandStatus, object> callback)
        {
            var cmd = PendingCommand.CreateWrite(obj);
            if (cmd != null)
            {
                cmd.Callback = new Action<CommandStatus, PendingCommand>((s, c) => { EndWriteCommand(obj, s, c.AnswerData, callback); });
                PendingCommands.Enqueue(cmd);
                return CommandStatus.Enqueued;
            }
            return CommandStatus.CommandUnkown;
        }

        /// <summary>
        /// Deserializes only on RxComplete and only if obj implements IDeserializeReadAnswer. The
        /// callback runs in every case, so on failure the caller gets the unchanged object together
        /// with the negative status.
        /// </summary>
        private void EndReadCommand(object obj, CommandStatus status, byte[] data, Action<CommandStatus, object> callback)
        {
            if (status == CommandStatus.RxComplete && obj is IDeserializeReadAnswer)
            {
                (obj as IDeserializeReadAnswer).DeserializeReadAnswer(data);
            }
            callback(status, obj);
        }

        private void EndWriteCommand(object obj, CommandStatus status, byte[] data, Action<CommandStatus, object> callback)
        {
            if (status == CommandStatus.RxComplete && obj is IDeserializeWriteAnswer)
            {
                (obj as IDeserializeWriteAnswer).DeserializeWriteAnswer(data);
            }
            callback(status, obj);
        }

        /// <summary>
        /// Scans this assembly for types that carry both FullIdentifyAttribute and
        /// RfCommandAttribute, and keeps each type that has at least one FullIdentifyAttribute
        /// matching Identify. The break stops a type with several matching attributes from being
        /// added twice. Identify has to be set first.
        /// </summary>
        public List<Type> GetSupportedTypes()
        {
            var ret = new List<Type>();
            foreach (var ti in
                typeof(wRfDevice).GetTypeInfo().Assembly.DefinedTypes.Where(t => t.GetCustomAttributes<FullIdentifyAttribute>(true).Any()).Where(t => t.GetCustomAttributes<RfCommandAttribute>(true).Any()).ToList())
            {
                foreach (var ca in ti.GetCustomAttributes<FullIdentifyAttribute>(true).Cast<FullIdentifyAttribute>().ToList())
                {
                    if (IsSupported(this.Identify, ca))
                    {
                        ret.Add(ti.AsType());
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// When T is an interface, returns the first supported type that implements it; otherwise
        /// returns the first type assignable to T. Order follows the assembly's type list, and the
        /// result is null if nothing matches.
        /// </summary>
        public Type GetSpecificType<T>() where T: class
        {
            List<Type> types = GetSupportedTypes();
            if (typeof(T).GetTypeInfo().IsInterface)
            {
                return types.Where(t => t.GetTypeInfo().ImplementedInterfaces.Contains(typeof(T))).FirstOrDefault();
            }
            else
            {
                return types.Where(t => typeof(T).GetTypeInfo().IsAssignableFrom(t.GetTypeInfo())).FirstOrDefault();
            }
        }

        /// <summary>
        /// Builds the chosen type through its parameterless constructor, or returns null when no
        /// supported type matches.
        /// </summary>
        public T CreateSpecific<T>() where T: class
        {
            Type target = GetSpecificType<T>();
            if (target != null)
                return (T)Activator.CreateInstance(target);
            return null;
        }

        /// <summary>
        /// Each null attribute field acts as a wildcard. For example, an attribute with only
        /// FirmwareId = 3 accepts any device whose FirmwareId is 3, whatever its other ids.
        /// </summary>
        private static bool IsSupported(IdentifyData idn, FullIdentifyAttribute ca)
        {
            if (ca.FirmwareId != null && idn.FirmwareId != ca.FirmwareId.GetValueOrDefault()) return false;
            if (ca.PropertyId != null && idn.PropertyId != ca.PropertyId) return false;
            if (ca.FactoryId != null && idn.FactoryId != ca.FactoryId) return false;
            if (ca.StatusId != null && idn.StatusId != ca.StatusId) return false;
            return true;
        }
    }
}
