/*
 * Shows the Unix-epoch second counts at offsets 0 and 4 as UTC date-times; a value with too few
 * bytes shows "invalid".
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.DownloadData)]
    public class Event_DownloadData : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            var from = ParseDate(para, 0);
            var to = ParseDate(para, 4);
            Parameter = "From = " + from + " To = " + to;
        }
    }
}
