/*
 * Runs request/response exchanges with one device through the PellaRa protocol object, opening and
 * closing the port for each exchange. Read and Write either hand the object to its own custom
 * reader or writer, passing this device as the callback interface, or run an attribute-driven
 * default. The default takes a command byte from a Modbus attribute, serializes parameters,
 * transceives and deserializes the answer. The device also picks concrete types from its own
 * assembly whose FullIdentify attributes match the stored identify data. ReadIdentify or
 * SetIdentify should therefore run before GetSupportedTypes, GetSpecificType or CreateSpecific.
 */
using galsaVex.PortDriver;
using galsaVex.Interfaces;
using galsaVex.Attributes;
using galsaVex.Driver.Identify;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using galsaVex.Model;
using galsaVex.Enums;

namespace galsaVex.Driver
{
    public class wBaseDevice : IObjectCustomReadWriteFunctions
    {
        /// <summary>
        /// Created in the constructor; ModbusAddress and RedirectToProbe forward to it and fall
        /// back to 0 and false only when it is null.
        /// </summary>
        private PellaRa _Prot = null;
        /// <summary>
        /// Passed to Port.Open as its wait limit in Tranceive; only the four-argument constructor
        /// changes it.
        /// </summary>
        private readonly int _maxWaitForPortOpen = 10;

        public event EventHandler<ProgressEventArgs> ProgressEvent;

        public int Timeout { get; set; }
        public Type PortType { get; set; }
        public string PortAddress { get; set; }
        public int Baudrate { get; set; }
        public byte ModbusAddress
        {
            get
            {
                if (this._Prot == null)
                    return 0;
                return this._Prot.Address;
            }
            set
            {
                if (this._Prot != null)
                    this._Prot.Address = value;
            }
        }
        public bool RedirectToProbe
        {
            get
            {
                if (this._Prot == null)
                    return false;
                return this._Prot.RedirectToProbe;
            }
            set
            {
                if (this._Prot != null)
                    this._Prot.RedirectToProbe = value;
            }
        }
        public IdentifyData Identify { get; set; }

        /// <summary>
        /// Defaults: 500 timeout, 19200 baud, address 0. PortType and PortAddress stay null until
        /// set, and Tranceive needs both to open a port.
        /// </summary>
        public wBaseDevice()
        {
            this._Prot = new PellaRa();
            this.Identify = new IdentifyData();
            this.Timeout = 500;
            this.Baudrate = 19200;
            this.ModbusAddress = 0x00;
        }
        public wBaseDevice(Type portType, string addr) : this()
        {
            this.PortType = portType;
            this.PortAddress = addr;
        }
        /// <summary>
        /// tranceiveTimeout becomes the base timeout of every default read and write, before any
        /// AddTimeout attribute is added.
        /// </summary>
        public wBaseDevice(Type portType, string addr, int tranceiveTimeout, int maxWaitForPortOpen) : this(portType, addr)
        {
            this.Timeout = tranceiveTimeout;
            this._maxWaitForPortOpen = maxWaitForPortOpen;
        }

        /// <summary>
        /// Reads into a fresh object so a failed read leaves the stored Identify untouched; it is
        /// copied in only on NO_ERROR.
        /// </summary>
        public PellaRa.Status ReadIdentify()
        {
            IdentifyData idn = new IdentifyData();

            PellaRa.Status stat = this.Read(idn);

            if (stat == PellaRa.Status.NO_ERROR)
            {
                this.Identify.Set(idn);
            }

            return stat;
        }
        public void SetIdentify(IdentifyData idn)
        {
            this.Identify.Set(idn);
        }

        /// <summary>
        /// Progress forwarding is attached first so custom readers can report through this device.
        /// Reading .Result blocks until the custom task finishes.
        /// </summary>
        public PellaRa.Status Read(object obj)
        {
            this.AddProgressHandler(obj);

            IObjectCustomReader customRead = obj as IObjectCustomReader;
            if (customRead != null)
            {
                Task<PellaRa.Status> status = customRead.Read(this);

                return status.Result;
            }

            return this.ReadDefault(obj);
        }
        /// <summary>
        /// obj is overwritten before the read, even if the read then fails, and becomes null when
        /// no supported type matches T.
        /// </summary>
        public PellaRa.Status ReadSpecific<T>(ref T obj) where T : class
        {
            obj = this.CreateSpecific<T>();

            return this.Read(obj);
        }

        /// <summary>
        /// Mirrors Read: progress forwarding, then the custom writer if present, otherwise the
        /// attribute-driven default.
        /// </summary>
        public PellaRa.Status Write(object obj)
        {
            this.AddProgressHandler(obj);

            IObjectCustomWriter customWrite = obj as IObjectCustomWriter;
            if (customWrite != null)
            {
                Task<PellaRa.Status> status = customWrite.Write(this);

                return status.Result;
            }

            return this.WriteDefault(obj);
        }

        /// <summary>
        /// Opens, configures the baud rate as a string, writes the command, then reads the answer
        /// into response. A handle of zero or less means CouldNotConnect, and any exception becomes
        /// SwException. The finally block closes only a positive handle, so a successfully opened
        /// port is released on every path.
        /// </summary>
        private PellaRa.Status Tranceive(byte cmd, byte[] parameter, Int32 timeout, ref byte[] response)
        {
            int handle = 0;

            try
            {
                if ((handle = Port.Open(this.PortType, this.PortAddress, this._maxWaitForPortOpen)) <= 0)
                {
                    return (PellaRa.Status.CouldNotConnect);
                }

                Port.Config(handle, this.Baudrate.ToString());

                this._Prot.WriteMessage(handle, cmd, parameter);

                return (this._Prot.ReadMessage(handle, cmd, timeout, ref response));
            }
            catch (Exception)
            {
                return (PellaRa.Status.SwException);
            }
            finally
            {
                if (handle > 0)
                    Port.Close(handle);
            }
        }
        /// <summary>
        /// Needs a ModbusReadCmdAttribute, otherwise ReadCommandUndefined. Parameters are empty
        /// unless the object serializes its own. Timeout plus AddTimeout, e.g. 500 + 2000 = 2500,
        /// limits the exchange. The answer is deserialized only on NO_ERROR, and deserialization
        /// errors become SwException.
        /// </summary>
        private PellaRa.Status ReadDefault(object obj)
        {
            try
            {
                ModbusReadCmdAttribute modbusCommand = AttributeHelper.GetObjAttribute<ModbusReadCmdAttribute>(obj);
                if (modbusCommand == null)
                    return (PellaRa.Status.ReadCommandUndefined);

                byte cmd = (byte)modbusCommand.Command;
                byte[] parameter = new byte[0];
                if (obj is ISerializeReadParameter)
                    parameter = (obj as ISerializeReadParameter).SerializeReadParameter();

                byte[] response = null;

                int addTimeout = AttributeHelper.ObjHasAttribute<AddTimeoutAttribute>(obj) ? AttributeHelper.GetObjAttribute<AddTimeoutAttribute>(obj).Timeout : 0;
                PellaRa.Status stat = this.Tranceive(cmd, parameter, this.Timeout + addTimeout, ref response);

                if (stat == PellaRa.Status.NO_ERROR
                    && obj is IDeserializeReadAnswer)
                {
                    (obj as IDeserializeReadAnswer).DeserializeReadAnswer(response);
                }

                return (stat);
            }
            catch (Exception)
            {
                return (PellaRa.Status.SwException);
            }
        }
        /// <summary>
        /// Same flow as ReadDefault but keyed on the write attribute and interfaces; the answer
        /// goes to IDeserializeWriteAnswer only on NO_ERROR.
        /// </summary>
        private PellaRa.Status WriteDefault(object obj)
        {
            try
            {
                ModbusWriteCmdAttribute modbusCommand = AttributeHelper.GetObjAttribute<ModbusWriteCmdAttribute>(obj);
                if (modbusCommand == null)
                    return (PellaRa.Status.WriteCommandUndefined);

                byte cmd = (byte)modbusCommand.Command;
                byte[] response = null;

                byte[] parameter = new byte[0];
                if (obj is ISerializeWriteParameter)
                    parameter = (obj as ISerializeWriteParameter).SerializeWriteParameter();

                int addTimeout = AttributeHelper.ObjHasAttribute<AddTimeoutAttribute>(obj) ? AttributeHelper.GetObjAttribute<AddTimeoutAttribute>(obj).Timeout : 0;

                PellaRa.Status stat = this.Tranceive(cmd, parameter, this.Timeout + addTimeout, ref response);

                if (stat == PellaRa.Status.NO_ERROR
                    && obj is IDeserializeWriteAnswer)
                {
                    (obj as IDeserializeWriteAnswer).DeserializeWriteAnswer(response);
                }

                return (stat);
            }
            catch (Exception)
            {
                return (PellaRa.Status.SwException);
            }
        }

        /// <summary>
        /// Removing before adding keeps one subscription per object, so repeated reads and writes
        /// of the same object do not raise progress twice.
        /// </summary>
        private void AddProgressHandler(object obj)
        {
            if (obj is ICommunicationProgress)
            {
                (obj as ICommunicationProgress).ProgressEvent -= this.UpdateProgress;
                (obj as ICommunicationProgress).ProgressEvent += this.UpdateProgress;
            }
        }
        /// <summary>
        /// Exceptions thrown by subscribers are swallowed so they do not propagate into the
        /// transfer code that raised the event.
        /// </summary>
        private void UpdateProgress(Object sender, ProgressEventArgs e)
        {
            try
            {
                ProgressEvent?.Invoke(sender, e);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Scans this class's assembly for types carrying both FullIdentify and ModbusCommand
        /// attributes, inherited ones included. A type is added once, as soon as any of its
        /// FullIdentify attributes matches Identify; the break stops duplicates. Result order
        /// follows DefinedTypes.
        /// </summary>
        public List<Type> GetSupportedTypes()
        {
            List<Type> supportedTypes = new List<Type>();

            List<TypeInfo> types = typeof(wBaseDevice).GetTypeInfo().Assembly.DefinedTypes
                .Where(t => t.GetCustomAttributes<FullIdentifyAttribute>(true).Any())
                .Where(t => t.GetCustomAttributes<ModbusCommandAttribute>(true).Any()).ToList();

            foreach (TypeInfo t in types)
            {
                List<FullIdentifyAttribute> fullIdentifyAttrs = t.GetCustomAttributes<FullIdentifyAttribute>(true).Cast<FullIdentifyAttribute>().ToList();

                foreach (FullIdentifyAttribute fullIdentifyAttr in fullIdentifyAttrs)
                {
                    //Search for Specific Types
                    if (IsSupported(this.Identify, fullIdentifyAttr))
                    {
                        supportedTypes.Add(t.AsType());
                        break;
                    }
                }
            }

            return supportedTypes;
        }
        /// <summary>
        /// For an interface T, the first supported type implementing it is returned; for a class T,
        /// the first assignable type, T itself included. Null when nothing matches.
        /// </summary>
        public Type GetSpecificType<T>() where T : class
        {
            List<Type> specTypes = this.GetSupportedTypes();

            if (typeof(T).GetTypeInfo().IsInterface)
            {
                return specTypes.Where(t => t.GetTypeInfo().ImplementedInterfaces.Contains(typeof(T))).FirstOrDefault();
            }
            else
            {
                return specTypes.Where(t => typeof(T).GetTypeInfo().IsAssignableFrom(t.GetTypeInfo())).FirstOrDefault();
            }
        }
        /// <summary>
        /// Activator needs a public parameterless constructor on the chosen type; null when no type
        /// matches.
        /// </summary>
        public T CreateSpecific<T>() where T : class
        {
            Type specType = this.GetSpecificType<T>();

            if (specType != null)
            {
                return (T)Activator.CreateInstance(specType);
            }

            return null;
        }
        /// <summary>
        /// A null attribute field acts as a wildcard and every non-null field must equal the
        /// identify value. Example: FirmwareId 5 with the rest null matches any device reporting
        /// FirmwareId 5.
        /// </summary>
        private static bool IsSupported(IdentifyData idn, FullIdentifyAttribute ca)
        {
            if (ca.FirmwareId != null && idn.FirmwareId != ca.FirmwareId.GetValueOrDefault())
                return false;

            if (ca.PropertyId != null && idn.PropertyId != (Int32?)ca.PropertyId.GetValueOrDefault())
                return false;

            if (ca.FactoryId != null && idn.FactoryId != (Int32?)ca.FactoryId.GetValueOrDefault())
                return false;

            if (ca.StatusId != null && idn.StatusId != (Int32?)ca.StatusId.GetValueOrDefault())
                return false;

            return true;
        }

        /// <summary>
        /// Synchronous results wrapped in completed tasks, letting a custom reader call back into
        /// Read or Write for nested objects.
        /// </summary>
        Task<PellaRa.Status> IObjectCustomReadWriteFunctions.Read(object readObject)
        {
            return Task.FromResult(this.Read(readObject));
        }
        Task<PellaRa.Status> IObjectCustomReadWriteFunctions.Write(object writeObject)
        {
            return Task.FromResult(this.Write(writeObject));
        }
        /// <summary>
        /// Uses the caller's timeout rather than _maxWaitForPortOpen; the caller owns the handle
        /// and must release it through ClosePort.
        /// </summary>
        Task<int> IObjectCustomReadWriteFunctions.OpenPort(int timeOut)
        {
            return Task.FromResult(Port.Open(this.PortType, this.PortAddress, timeOut));
        }
        /// <summary>
        /// Task.WhenAll with no arguments yields an already completed task.
        /// </summary>
        Task IObjectCustomReadWriteFunctions.ClosePort(int hnd)
        {
            Port.Close(hnd);

            return Task.WhenAll();
        }
        int IObjectCustomReadWriteFunctions.DeviceBaudrate
        {
            get
            {
                return this.Baudrate;
            }
        }
        /// <summary>
        /// Passes the configuration string as given, unlike Tranceive, which always sends the baud
        /// rate.
        /// </summary>
        void IObjectCustomReadWriteFunctions.ConfigurePort(int hnd, string configuration)
        {
            Port.Config(hnd, configuration);
        }
        Task IObjectCustomReadWriteFunctions.WriteProtocolMessage(int hnd, byte command, byte[] data)
        {
            this._Prot.WriteMessage(hnd, command, data);

            return Task.WhenAll();
        }
        /// <summary>
        /// Returns the protocol status paired with whatever response ReadMessage placed in data.
        /// </summary>
        Task<Tuple<PellaRa.Status, byte[]>> IObjectCustomReadWriteFunctions.ReadProtocolMessage(int hnd, byte command, int timeout)
        {
            byte[] data = null;

            return Task.FromResult<Tuple<PellaRa.Status, byte[]>>(Tuple.Create(this._Prot.ReadMessage(hnd, command, timeout, ref data), data));
        }
        Task IObjectCustomReadWriteFunctions.WritePort(int hnd, byte[] data)
        {
            Port.Write(hnd, data);

            return Task.WhenAll();
        }
        /// <summary>
        /// Returns the buffer only when Port.Read reports exactly length bytes; a short read gives
        /// an empty array, so callers detect failure by zero length.
        /// </summary>
        Task<byte[]> IObjectCustomReadWriteFunctions.ReadPort(int hnd, int length, int timeout)
        {
            byte[] data = new byte[length];

            if (Port.Read(hnd, ref data, timeout) == length)
                return Task.FromResult(data);

            return Task.FromResult(new byte[0]);
        }
    }
}
