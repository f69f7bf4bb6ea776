/*
 * Formats this entry's parameter as the plain decimal value of Param1; Param2 is not shown.
 */
namespace galsaVex.Driver.Event
{
    public class ErrorNoProbeEventDataEntry : EventDataEntry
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
