/*
 * Declares the abstract shape of a logger's log configuration: the first eight properties can be
 * read and set, while operation mode, logging state, device and firmware identity, first and last
 * entry times and memory use are read-only status values that subclasses must supply.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Log;

[ClassNiceName("Log config")]
public abstract class LogConfigData_WlanLogger
{
	public abstract byte Version { get; set; }

	public abstract LogStoreMode StoreMode { get; set; }

	public abstract DateTime Timestamp { get; set; }

	public abstract ushort Interval { get; set; }

	public abstract LogStartIndicator StartIndicator { get; set; }

	public abstract bool KeyPressDisabled { get; set; }

	public abstract DateTime StartTime { get; set; }

	public abstract DateTime StopTime { get; set; }

	public abstract OperationMode OperationMode { get; }

	public abstract bool LoggingStarted { get; }

	public abstract byte DeviceType { get; }

	public abstract ushort FirmwareId { get; }

	public abstract ushort FwVersion { get; }

	public abstract DateTime FirstEntry { get; }

	public abstract DateTime LastEntry { get; }

	public abstract int UsedMemory { get; }

	public abstract int TotalMemory { get; }
}
