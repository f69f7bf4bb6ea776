/*
 * Turns the entry's first two Data bytes into text, casting byte 0 to AdjustClear and byte 1 to
 * MeasurePointType.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.AuditTrailData
{
    public class InfoAdjustAuditTrailDataEntry : AuditTrailDataEntry
    {
        public override string FormatParameter
        {
            get
            {
                var adjustClear = ( AdjustClear ) Data[ 0 ];
                var mtType = ( MeasurePointType ) Data[ 1 ];
                return $"Type {adjustClear} -> MeasType {mtType}";
            }
        }
    }
}
