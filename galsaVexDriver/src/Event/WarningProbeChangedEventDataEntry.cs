/*
 * Formats this entry's parameter as the decimal value of Param1; Param2 is not shown.
 */
namespace galsaVex.Driver.Event
{
    public class WarningProbeChangedEventDataEntry : EventDataEntry
    {
        public override string FormatParameter
        {
            get
            {
                return Param1.ToString();
            }
        }
    }
}
