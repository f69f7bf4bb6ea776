/*
 * Formats Param1 as boolean text: "True" for any nonzero value, "False" for zero.
 */
namespace galsaVex.Driver.Event
{
    public class InfoExtSupplyEventDataEntry : EventDataEntry
    {
        public override string FormatParameter
        {
            get
            {
                return (Param1 != 0).ToString();
            }
        }
    }
}
