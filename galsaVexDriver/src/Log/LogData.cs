/*
 * Abstract base for log results, holding the parsed entries in Data, which starts as an empty
 * list, plus a From and To range.
 */
using System.Collections.Generic;

namespace galsaVex.Driver.Log
{
    [Attributes.ClassNiceName("Log data")]
	public abstract class LogData : ILogData_Base
	{
        public List<LogDataEntry> Data { get; set; }

        public System.DateTime From { get; set; }

        public System.DateTime To { get; set; }

        public LogData()
        {
            Data = new List<LogDataEntry>();
        }
    }
}
