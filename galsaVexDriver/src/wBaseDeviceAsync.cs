using System.Linq;
using System.Reflection;
using galsaVex.Attributes;
using galsaVex.Driver.Identify;
using galsaVex.Interfaces;
using galsaVex.Model;
using galsaVex.PortDriver;

namespace galsaVex.Driver
{
    /// <summary>
    /// Facade over one device: each transfer opens the port, configures it, exchanges a single
    /// message and closes it again, so no port handle is kept between calls. Register objects
    /// either use the default attribute-driven path or drive the port themselves through the
    /// explicit interface members.
    /// </summary>
    public class wBaseDeviceAsync : IObjectCustomReadWriteFunctions
    {
        /// <summary>
        ///     Port that is used for communication
        /// </summary>
        private Type _portType;

        /// <summary>
        ///     Time to wait for port open
        /// </summary>
        private readonly int _maxWaitForPortOpen;

        /// <summary>
        /// Cancellation token for other communication functions like get/set configration
        /// </summary>
        private CancellationToken _customActionCancellationToken;

        /// <summary>
        ///     Fires when new call to Status is made
        /// </summary>
        public event EventHandler<ProgressEventArgs> ProgressEvent;

        /// <summary>
        ///     Timeout of the device
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        ///     Port that is used for communication
        /// </summary>
        public Type PortType
        {
            get => this._portType;
            set
            {
                // Only subclasses of PortBaseAsync are accepted, because PortAsync.OpenAsync later
                // creates the port from this type; a null value throws a NullReferenceException
                // here.
                if (!value.IsAssignableTo(typeof(PortDriver.PortBaseAsync)))
                    throw new InvalidOperationException(
                        $"{value.Name} is a implementation of '{nameof(PortBaseAsync)}'");

                this._portType = value;
            }
        }

        /// <summary>
        ///     Address of the port that is used for communication
        /// </summary>
        public string PortAddress { get; set; }

        /// <summary>
        ///     Baudrate of the device
        /// </summary>
        public int Baudrate { get; set; }

        /// <summary>
        ///     Identification of the device
        /// </summary>
        public IdentifyData Identify { get; set; }

        /// <summary>
        ///     Modbus address
        /// </summary>
        public byte ModbusAddress { get => this._prot.Address; set => this._prot.Address = value; }

        /// <summary>
        /// Property for redirecting messages to probe
        /// </summary>
        public bool RedirectToProbe { get => this._prot.RedirectToProbe; set => this._prot.RedirectToProbe = value; }

        /// <summary>
        ///     Protocol wrapper
        /// </summary>
        private readonly PellaRaAsync _prot = new PellaRaAsync();

        /// <summary>
        ///     Standard constructor
        /// </summary>
        public wBaseDeviceAsync()
        {
            // Defaults are a 500 ms transceive timeout, 19200 baud, Modbus address 0 and a
            // port-open wait of 10.
            this.Identify = new IdentifyData();
            this.Timeout = 500;
            this.Baudrate = 19200;
            // The address lives in the protocol wrapper, so this assignment depends on _prot being
            // initialised by its field initialiser before the constructor body runs.
            this.ModbusAddress = 0;
            this._maxWaitForPortOpen = 10;
        }

        /// <summary>
        ///     Constructor with properties
        /// </summary>
        /// <param name="portType">Type of port object</param>
        /// <param name="addr">Addess of the port for communication</param>
        public wBaseDeviceAsync(Type portType, string addr) : this()
        {
            this.PortType = portType;
            this.PortAddress = addr;
        }

        /// <summary>
        ///     Constructor with all properties
        /// </summary>
        /// <param name="portType">Type of port object</param>
        /// <param name="addr">Addess of the port for communication</param>
        /// <param name="tranceiveTimeout">Timeout for communication</param>
        /// <param name="maxWaitForPortOpen">Timeout for opening communication port</param>
        public wBaseDeviceAsync(Type portType, string addr, int tranceiveTimeout, int maxWaitForPortOpen)
            : this(portType, addr)
        {
            this.Timeout = tranceiveTimeout;
            this._maxWaitForPortOpen = maxWaitForPortOpen;
        }


        /// <summary>
        ///     Read the identify of the device
        /// </summary>
        /// <returns></returns>
        public async Task<PellaRa.Status> ReadIdentifyAsync(CancellationToken cancellationToken)
        {
            // Reads into a fresh instance and copies it over Identify only on Ok, so a failed or
            // partial read never overwrites the identity already known.
            IdentifyData idn = new IdentifyData();

            PellaRa.Status sta = await ReadAsync(idn, cancellationToken);

            if (sta == PellaRa.Status.NO_ERROR)
                this.Identify.Set(idn);

            return sta;
        }


        public void SetIdentify(IdentifyData idn)
        {
            this.Identify.Set(idn);
        }

        /// <summary>
        ///     Read value
        /// </summary>
        /// <param name="obj">Instance of an register object</param>
        public async Task<PellaRa.Status> ReadAsync(object obj, CancellationToken cancellationToken)
        {
            // Hooked up before the read so progress raised during a long custom read already
            // reaches ProgressEvent.
            this.AddProgressHandler(obj);

            if (obj is IObjectCustomReader cr)
            {
                // Stored in a field because the custom reader calls back through the interface
                // members below, which take no token; a later call replaces it, so overlapping
                // custom actions share the most recent token.
                this._customActionCancellationToken = cancellationToken;
                return await cr.Read(this);
            }

            return await this.ReadDefaultAsync(obj, cancellationToken);
        }

        /// <summary>
        ///     Write value
        /// </summary>
        /// <param name="obj">Instance of an register object</param>
        public async Task<PellaRa.Status> WriteAsync(object obj, CancellationToken cancellationToken)
        {
            // Same as for reads: progress forwarding is set up before the write starts.
            this.AddProgressHandler(obj);

            if (obj is IObjectCustomWriter cw)
            {
                // Custom writers call back through the tokenless interface members, which read
                // this field.
                this._customActionCancellationToken = cancellationToken;
                return await cw.Write(this);
            }

            return await this.WriteDefaultAsync(obj, cancellationToken);
        }

        /// <summary>
        ///     Default communication procedure
        /// </summary>
        /// <param name="cmd">Command</param>
        /// <param name="parameter">Parameter value</param>
        /// <param name="cancellationToken"></param>
        private async Task<Tuple<PellaRa.Status, byte[]>> TranceiveAsync(byte cmd, byte[] parameter,
            int timeout, CancellationToken cancellationToken)
        {
            int handle = 0;
            try
            {
                // A handle of zero or less means the port could not be opened and is reported as
                // CouldNotConnect.
                handle = await PortAsync.OpenAsync(this.PortType, this.PortAddress, this._maxWaitForPortOpen, cancellationToken);
                if (handle > 0)
                {
                    // The port is configured on every open because each transfer gets a freshly
                    // opened handle.
                    PortAsync.Config(handle, this.Baudrate.ToString());
                    await this._prot.WriteMessageAsync(handle, cmd, parameter, cancellationToken);
                    return await this._prot.ReadMessageAsync(handle, cmd, timeout, cancellationToken);
                }
                else
                    return Tuple.Create(PellaRa.Status.CouldNotConnect, null as byte[]);
            }
            catch (Exception)
            {
                // Every failure, cancellation included, is turned into SwException, so callers see
                // a status rather than an exception.
                return Tuple.Create(PellaRa.Status.SwException, null as byte[]);
            }
            finally
            {
                // Runs on success, failure and cancellation alike; only a positive handle was
                // actually opened and needs closing.
                if (handle > 0)
                    await PortAsync.CloseAsync(handle, cancellationToken);
            }
        }

        /// <summary>
        ///     Default read procedure
        /// </summary>
        /// <param name="obj">Instance of an register object</param>
        private async Task<PellaRa.Status> ReadDefaultAsync(object obj, CancellationToken cancellationToken)
        {
            try
            {
                ModbusReadCmdAttribute cmdAttr = obj.GetObjAttribute<ModbusReadCmdAttribute>();

                if (cmdAttr == null)
                    return PellaRa.Status.ReadCommandUndefined;

                byte cmd = (byte)cmdAttr.Command;

                // An object without ISerializeReadParameter sends the command with an empty
                // parameter block.
                byte[] parameter = new byte[0];
                if (obj is ISerializeReadParameter sp)
                    parameter = sp.SerializeReadParameter();

                // AddTimeout adds to the base timeout instead of replacing it, e.g. 500 + 1000 =
                // 1500 ms for the ASIC tests.
                int addTimeout = obj.ObjHasAttribute<AddTimeoutAttribute>()
                    ? obj.GetObjAttribute<AddTimeoutAttribute>().Timeout
                    : 0;

                Tuple<PellaRa.Status, byte[]> retVal =
                    await this.TranceiveAsync(cmd, parameter, this.Timeout + addTimeout, cancellationToken);

                PellaRa.Status sta = retVal.Item1;

                // The answer is parsed only on Ok, so on failure the object keeps its previous
                // values.
                if (sta == PellaRa.Status.NO_ERROR && obj is IDeserializeReadAnswer pa)
                    pa.DeserializeReadAnswer(retVal.Item2);

                return sta;
            }
            catch (Exception)
            {
                return PellaRa.Status.SwException;
            }
        }

        /// <summary>
        ///     Default write procedure
        /// </summary>
        /// <param name="obj">Instance of an register object</param>
        private async Task<PellaRa.Status> WriteDefaultAsync(object obj, CancellationToken cancellationToken)
        {
            try
            {
                ModbusWriteCmdAttribute cmdAttr = obj.GetObjAttribute<ModbusWriteCmdAttribute>();

                if (cmdAttr == null)
                    return PellaRa.Status.WriteCommandUndefined;

                byte cmd = (byte)cmdAttr.Command;

                // Without ISerializeWriteParameter the write command goes out with no parameter
                // bytes.
                byte[] parameter = new byte[0];
                if (obj is ISerializeWriteParameter sp)
                    parameter = sp.SerializeWriteParameter();

                int addTimeout = obj.ObjHasAttribute<AddTimeoutAttribute>()
                    ? obj.GetObjAttribute<AddTimeoutAttribute>().Timeout
                    : 0;

                Tuple<PellaRa.Status, byte[]> retVal =
                    await this.TranceiveAsync(cmd, parameter, this.Timeout + addTimeout, cancellationToken);

                PellaRa.Status sta = retVal.Item1;

                // Write answers are parsed only for Ok and only if the object implements
                // IDeserializeWriteAnswer.
                if (sta == PellaRa.Status.NO_ERROR && obj is IDeserializeWriteAnswer pa)
                    pa.DeserializeWriteAnswer(retVal.Item2);

                return sta;
            }
            catch (Exception)
            {
                return PellaRa.Status.SwException;
            }
        }

        /// <summary>
        ///     Add a progress handler if the abstract logger implements the <see cref="ICommunicationProgress" /> interface
        /// </summary>
        /// <param name="obj"></param>
        private void AddProgressHandler(object obj)
        {
            if (obj is ICommunicationProgress cp)
            {
                // Removing first keeps the handler registered exactly once when the same object is
                // read or written repeatedly.
                cp.ProgressEvent -= this.UpdateProgress;
                cp.ProgressEvent += this.UpdateProgress;
            }
        }

        /// <summary>
        ///     Route the progress event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateProgress(object sender, ProgressEventArgs e)
        {
            // An exception thrown by a subscriber is swallowed so it cannot abort the transfer
            // that raised the progress.
            try
            {
                this.ProgressEvent?.Invoke(sender, e);
            }
            catch
            {
            }
        }

        /// <summary>
        ///     Return a list of usable types
        /// </summary>
        /// <returns></returns>
        public List<Type> GetSupportedTypes()
        {
            // A type is a candidate only if it carries both a FullIdentifyAttribute and a
            // ModbusCommandAttribute, inherited ones included, so abstract base classes with a
            // command attribute appear too.
            List<TypeInfo> nTypeList =
            (from t in typeof(wBaseDeviceAsync).GetTypeInfo().Assembly
                .DefinedTypes
             where t.GetCustomAttributes<FullIdentifyAttribute>(true).Any()
             where t.GetCustomAttributes<ModbusCommandAttribute>(true).Any()
             select t).ToList();

            List<Type> ttList = new List<Type>();

            foreach (TypeInfo ti in nTypeList)
            {
                IEnumerable<FullIdentifyAttribute> q = from o in ti.GetCustomAttributes<FullIdentifyAttribute>(true)
                    select o;

                // One matching identify attribute is enough; break keeps the type from being added
                // once per matching attribute.
                foreach (FullIdentifyAttribute ca in q.ToList())
                {
                    if (IsSupported(Identify, ca))
                    {
                        ttList.Add(ti.AsType());
                        break;
                    }
                }
            }

            return ttList;
        }

        /// <summary>
        ///     Get the type of an class that implemnts a specific interface
        /// </summary>
        /// <typeparam name="T">Interface</typeparam>
        /// <returns></returns>
        public Type GetSpecificType<T>() where T : class
        {
            List<Type> tt = this.GetSupportedTypes();

            // For an interface, the first supported type that implements it wins; otherwise the
            // first assignable type. Order follows the assembly's DefinedTypes, so with several
            // matches which one is returned is not fixed here.
            if (typeof(T).GetTypeInfo().IsInterface)
                return tt.Where(t => t.GetTypeInfo().ImplementedInterfaces.Contains(typeof(T)))
                    .FirstOrDefault();

            return tt.Where(t => typeof(T).GetTypeInfo().IsAssignableFrom(t.GetTypeInfo()))
                .FirstOrDefault();
        }

        /// <summary>
        ///     Create a instance of a specific class
        /// </summary>
        /// <typeparam name="T">Interface</typeparam>
        /// <returns></returns>
        public T CreateSpecific<T>() where T : class
        {
            Type tt = this.GetSpecificType<T>();

            // Returns null when nothing fits the current Identify; Activator needs a public
            // parameterless constructor and fails on abstract types.
            return tt == null ? default : (T)Activator.CreateInstance(tt);
        }

        /// <summary>
        ///     Check if the type is supported by the current device
        /// </summary>
        /// <param name="idn"></param>
        /// <param name="ca"></param>
        /// <returns></returns>
        private static bool IsSupported(IdentifyData idn, FullIdentifyAttribute ca)
        {
            // A null field in the attribute acts as a wildcard; every non-null field must equal
            // the device identity.
            if (ca.FirmwareId != null && !(idn.FirmwareId == ca.FirmwareId))
                return false;

            if (ca.PropertyId != null && !(idn.PropertyId == (int?)ca.PropertyId))
                return false;

            if (ca.FactoryId != null && !(idn.FactoryId == (int?)ca.FactoryId))
                return false;

            if (ca.StatusId != null && (idn.StatusId != (int?)ca.StatusId))
                return false;

            return true;
        }

        #region Interface IObjectCustomReadWriteFunctions

        Task<PellaRa.Status> IObjectCustomReadWriteFunctions.Read(object readObject)
        {
            // Callbacks from custom readers and writers reuse the token stored when the outer
            // ReadAsync or WriteAsync began.
            return this.ReadAsync(readObject, this._customActionCancellationToken);
        }

        Task<PellaRa.Status> IObjectCustomReadWriteFunctions.Write(object writeObject)
        {
            return this.WriteAsync(writeObject, this._customActionCancellationToken);
        }

        Task<int> IObjectCustomReadWriteFunctions.OpenPort(int timeOut)
        {
            return PortAsync.OpenAsync(this.PortType, this.PortAddress, timeOut, this._customActionCancellationToken);
        }

        Task IObjectCustomReadWriteFunctions.ClosePort(int hnd)
        {
            return PortAsync.CloseAsync(hnd, this._customActionCancellationToken);
        }

        int IObjectCustomReadWriteFunctions.DeviceBaudrate => this.Baudrate;

        void IObjectCustomReadWriteFunctions.ConfigurePort(int hnd, string configuration)
        {
            PortAsync.Config(hnd, configuration);
        }

        Task IObjectCustomReadWriteFunctions.WriteProtocolMessage(int hnd, byte command, byte[] data)
        {
            return this._prot.WriteMessageAsync(hnd, command, data, this._customActionCancellationToken);
        }

        Task<Tuple<PellaRa.Status, byte[]>> IObjectCustomReadWriteFunctions.ReadProtocolMessage(int hnd,
            byte command, int timeout)
        {
            return this._prot.ReadMessageAsync(hnd, command, timeout, this._customActionCancellationToken);
        }

        Task IObjectCustomReadWriteFunctions.WritePort(int hnd, byte[] data)
        {
            return PortAsync.WriteAsync(hnd, data, this._customActionCancellationToken);
        }

        Task<byte[]> IObjectCustomReadWriteFunctions.ReadPort(int hnd, int length, int timeout)
        {
            return PortAsync.ReadAsync(hnd, length, timeout, this._customActionCancellationToken);
        }

        #endregion
    }
}
