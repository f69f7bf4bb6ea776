/*
 * Drives a radio module through a Port handle. It opens and configures the port, frames its own
 * commands as 0x02, command, length, payload and an XOR checksum, and parses replies that come
 * back with the same header shape. Callers Connect first. Config reads and writes need the
 * incoming reader stopped, while sends may interleave with it because both take _ReadLoopLock
 * around each exchange. Telegrams (command 0x81) are raised as events, on the thread pool or
 * directly on the reader thread. Subclasses supply ServiceChannel and a ReadConfig that creates
 * the matching AmberConfig.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using galsaVex.PortDriver;

namespace galsaVex.Wireless.PortDriver
{
  public abstract class AmbBase
  {
    /// <summary>
    /// Header wait in each reader pass, which bounds how long the loop holds _ReadLoopLock when
    /// nothing arrives.
    /// </summary>
    private const int LOOP_HEADER_TIMEOUT = 20;
    private const int HEADER_TO_DATA_TIMEOUT = 50;
    private const int TX_ACK_TIMEOUT = 200;
    private const int RESET1_TIMEOUT = 25;
    private const int RESET2_TIMEOUT = 750;
    private static readonly int BAUD = 115200;

    /// <summary>
    /// Port handle, where positive means open; it starts at 0 and is set to -1 by Disconnect, and
    /// both read as not connected.
    /// </summary>
    private int _Handle;
    private object _ReadLoopLock;

    private Task _ReadThread;
    private ManualResetEventSlim _AbortEvent;

    public bool Connected { get { return _Handle > 0; } }
    public bool Running
    {
      get
      {
        return (Connected && (_ReadThread != null) && !_ReadThread.IsCompleted);
      }
    }

    public Type PortType { get; private set; }
    public string PortAddress { get; private set; }

    public abstract AmberConfig ReadConfig();
    public abstract byte ServiceChannel { get; }

    public AmbBase(Type portType, string portAddress)
    {
      PortType = portType;
      PortAddress = portAddress;

      _AbortEvent = new ManualResetEventSlim();
      _ReadLoopLock = new object();
    }

    public bool Connect()
    {
      // A second Connect while connected keeps the handle and returns true.
      if (!Connected)
      {
        _Handle = Port.Open(PortType, PortAddress, TX_ACK_TIMEOUT);

        if (_Handle > 0)
        {
          // 115200 baud, no parity, 8 data bits, 1 stop bit.
          Port.Config(_Handle, $"{BAUD},n,8,1");
        }
      }
      return (_Handle > 0);
    }

    public void Disconnect()
    {
      // Stopping the reader first keeps the loop from reading a closed handle.
      if (Running) StopIncomingReader();

      if (Connected)
      {
        Port.Close(_Handle);
        _Handle = -1;
      }
    }

    public bool StartIncomingReader()
    {
      if (Connected)
      {
        // Only one reader task runs at a time, and a completed one may be replaced; returns false
        // if not connected or already running.
        if ((_ReadThread == null) || (_ReadThread.IsCompleted))
        {
          // Clears a leftover abort signal, otherwise the new loop would exit after its first
          // pass.
          _AbortEvent.Reset();
          // LongRunning asks for a dedicated thread, since the loop blocks on port reads.
          _ReadThread = Task.Factory.StartNew(IncomingLoop, TaskCreationOptions.LongRunning);

          return true;
        }
      }
      return false;
    }

    public void StopIncomingReader()
    {
      if ((_ReadThread != null) && (!_ReadThread.IsCompleted))
      {
        // The loop notices the signal only after its current Receive returns, so Wait can block
        // for about the header and data timeouts. Not to be called from a
        // SyncRxReadLoopTelegramEvent handler, which runs on the reader task itself, so Wait would
        // never return.
        _AbortEvent.Set();
        _ReadThread.Wait();
        _ReadThread = null;
        _AbortEvent.Reset();
      }
    }

    /// <summary>
    /// Raised on the reader thread while _ReadLoopLock is held; a handler delays the next read, and
    /// it can still send because the lock is re-entrant.
    /// </summary>
    public event EventHandler<Amb8626RxTelegramEventArgs> SyncRxReadLoopTelegramEvent;
    /// <summary>
    /// Raised through Task.Run for every telegram any Receive call parses, including those the
    /// reader loop also reports synchronously.
    /// </summary>
    public event EventHandler<Amb8626RxTelegramEventArgs> AsyncRxTelegramEvent;
    /// <summary>
    /// Raised through Task.Run after each send, whether or not anything was received.
    /// </summary>
    public event EventHandler<Amb8626TxTelegramEventArgs> AsyncTxTelegramEvent;

    public bool ReadConfig(AmberConfig cfg)
    {
      // The reader loop reads the same handle and would compete for the reply, which
      // ReadFullConfig reads without taking the lock.
      if (Running)
      {
        throw new Exception("Cannot read config when receiver loop is running");
      }

      return ReadFullConfig(cfg);
    }

    public bool WriteConfig(AmberConfig cfg)
    {
      if (Running)
      {
        throw new Exception("Cannot write config when receiver loop is running");
      }

      var ret = WriteFullConfig(cfg);
      return ret;
    }

    public void Reset()
    {
      DoReset();
    }

    /// <summary>
    /// Reads one frame: a 0x02 start byte, then the command and length bytes, each within
    /// headertimeout, then length + 1 more bytes within HEADER_TO_DATA_TIMEOUT; e.g. length 0x02
    /// reads 3 data bytes. Any short read or a wrong start byte returns null, and bytes already
    /// read are not put back.
    /// </summary>
    public Amb8626RxBase Receive(int headertimeout)
    {
      byte[] header = new byte[1];
      Amb8626RxBase pkg;

      if ((Port.Read(_Handle, ref header, headertimeout) == header.Length) && (header[0] == 0x02))
      {
        //Header
        byte[] lenCmd = new byte[2];
        if (Port.Read(_Handle, ref lenCmd, headertimeout) == lenCmd.Length)
        {
          var fullheader = new byte[] { header[0], lenCmd[0], lenCmd[1] };
          var fullDataLen = fullheader[2] + 1;
          var data = new byte[fullDataLen];
          if (Port.Read(_Handle, ref data, HEADER_TO_DATA_TIMEOUT) == data.Length)
          {
            pkg = ParsePackage(fullheader, data);
            if (pkg is Amb8626RxTelegram)
            {
              //Do Async Invoke
              Async(() => AsyncRxTelegramEvent?.Invoke(this, new Amb8626RxTelegramEventArgs(pkg as Amb8626RxTelegram)));
            }
            return pkg;
          }
        }

      }
      return null;
    }

    public void SendTelegram(Amb8626TxTelegram tx)
    {
      lock (_ReadLoopLock)
      {
        Transmit(tx.GetBytes());
        // Whatever package arrives within TX_ACK_TIMEOUT is read and discarded; if it is a
        // telegram, Receive still raises AsyncRxTelegramEvent for it.
        var ackPkg = Receive(TX_ACK_TIMEOUT);
        Async(() => AsyncTxTelegramEvent?.Invoke(this, new Amb8626TxTelegramEventArgs(tx)));
      }
    }

    /// <summary>
    /// Any reply stays in the port for a later Receive or the reader loop.
    /// </summary>
    public void SendTelegramIgnoreModuleResponse(Amb8626TxTelegram tx)
    {
      lock (_ReadLoopLock)
      {
        Transmit(tx.GetBytes());
        Async(() => { AsyncTxTelegramEvent?.Invoke(this, new Amb8626TxTelegramEventArgs(tx)); });
      }
    }

    public Amb8626RxBase TranceiveTelegram(Amb8626TxTelegram tx, int Timeout)
    {
      // The nested lock in SendTelegram is re-entrant, so the send, its discarded reply and the
      // awaited response form one exchange that the reader loop cannot split.
      lock (_ReadLoopLock)
      {
        SendTelegram(tx);
        return Receive(Timeout);
      }
    }

    #region Privates

    private void IncomingLoop()
    {
      try
      {
        // Each pass holds the lock for a single Receive; the 1 ms Wait between passes checks for
        // abort and gives waiting senders a chance to take the lock.
        do
        {
          lock (_ReadLoopLock)
          {
            var pkg = Receive(LOOP_HEADER_TIMEOUT);
            if (pkg is Amb8626RxTelegram)
            {
              //Direct Invoke
              SyncRxReadLoopTelegramEvent?.Invoke(this, new Amb8626RxTelegramEventArgs(pkg as Amb8626RxTelegram));
            }
          }
        } while (!_AbortEvent.Wait(1));
      }
      catch (Exception ex)
      {
        // Any exception ends the loop and is discarded; the task then completes, so Running turns
        // false.
        ex.ToString();
      }
    }

    private bool ReadFullConfig(AmberConfig cfg)
    {
      byte[] request = null;
      using (var trans = new MemoryStream())
      {
        trans.WriteByte(0x02); //START
        trans.WriteByte(0x0A); //CMD
        // LEN counts the bytes between it and the checksum, here ADDR and the byte after it;
        // Receive likewise reads LEN + 1 bytes after the header.
        trans.WriteByte(0x02); //LEN
        trans.WriteByte(0x00); //ADDR
        trans.WriteByte(0x60);
        // For these five bytes the XOR checksum is 0x6A.
        trans.AppendXorChecksum();
        request = trans.ToArray();
      }

      Transmit(request);
      var resp = Receive(HEADER_TO_DATA_TIMEOUT);

      // Only the size is checked: 98 data bytes, of which the first two are skipped and the
      // remaining 96 go to TakeReadData.
      if ((resp != null) && (resp.Data.Length == 98))
      {
        var payloadData = new byte[resp.Data.Length - 2];
        Array.Copy(resp.Data, 2, payloadData, 0, payloadData.Length);
        cfg.TakeReadData(payloadData);
        return true;
      }
      else
      {
        return false;
      }
    }

    private bool WriteFullConfig(AmberConfig cfg)
    {
      var cfgData = cfg.CreateWriteData();

      byte[] request = null;
      using (var trans = new MemoryStream())
      {
        trans.WriteByte(0x02); //START
        trans.WriteByte(0x09); //CMD
        // Counts ADDR, the count byte and cfgData; e.g. 96 config bytes give LEN 0x62 and count
        // 0x60. The byte cast wraps above 253 config bytes.
        trans.WriteByte((byte)(cfgData.Length + 0x02)); //LEN

        trans.WriteByte(0x00); //ADDR
        trans.WriteByte((byte)cfgData.Length);

        trans.Write(cfgData, 0, cfgData.Length);
        trans.AppendXorChecksum();
        request = trans.ToArray();
      }

      Transmit(request);
      // Any package within 500 ms counts as success; its content is not inspected.
      return (Receive(500) != null);
    }

    private void DoReset()
    {
      byte[] request = null;
      using (var trans = new MemoryStream())
      {
        trans.WriteByte(0x02); //START
        trans.WriteByte(0x05); //CMD
        trans.WriteByte((byte)0x00);
        // The frame 02 05 00 gets checksum 07.
        trans.AppendXorChecksum();
        request = trans.ToArray();
      }
      Transmit(request);

      // Reads and discards up to two packages, waiting 25 ms and then 750 ms for each header, so
      // they are not left for later reads.
      Receive(RESET1_TIMEOUT);
      Receive(RESET2_TIMEOUT);
    }

    protected void Transmit(byte[] cmd)
    {
      Port.Write(_Handle, cmd);
    }

    private static Amb8626RxBase ParsePackage(byte[] header, byte[] data)
    {
      if ((header == null) || (header.Length != 3) || (data == null))
      {
        return null;
      }

      // header[1] is the command byte; 0x81 yields an Amb8626RxTelegram, and any other command
      // yields the base type.
      if (header[1] == 0x81)
      {
        return new Amb8626RxTelegram(header, data);
      }
      else
      {
        return new Amb8626RxBase(header, data);
      }
    }

    private void Async(Action a)
    {
      // Fire and forget: the task is not awaited, so handler exceptions stay on the task, and
      // handlers may run concurrently and out of order.
      var task = Task.Run(a);
    }

    #endregion
  }
}
