/*
 * Wraps log entries in one settable List of LogDataEntry items.
 */
using System.Collections.Generic;

namespace galsaVex.Driver.Log
{
    public interface ILogData_Base
    {
        List<LogDataEntry> Data { get; set; }
    }
}
