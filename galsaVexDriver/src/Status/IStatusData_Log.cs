/*
 * Declares log status: a 16-bit interval, the first and last entry times, and used and total
 * memory as unsigned 32-bit counts.
 */
using System;
using galsaVex.Driver.Status;

namespace galsaVex.Driver.Status
{
    public interface IStatusData_Log
    {
        UInt16 LogInterval { get; set; }
        DateTime FirstEntry { get; set; }
        DateTime LastEntry { get; set; }
        UInt32 UsedMemory { get; set; }
        UInt32 TotalMemory { get; set; }
    }
}
