/*
 * Shared base for decoded measurement answers. Subclasses fill Serial and Values, and the helpers
 * here filter Values by MeasurePointType to return the first match, the n-th match, the match
 * count or a new list of all matches. Every helper enumerates Values, so it must be set before any
 * of them is called.
 */
using System.Collections.Generic;
using System.Linq;
using galsaVex.Attributes;
using galsaVex.Enums;
using System.Text.Json.Serialization;

namespace galsaVex.Driver.Measurement
{
    [ClassNiceName("Measurement")]
    public abstract class MeasurementData : IMeasurementData_Base
    {
        public abstract uint Serial { get; set; }

        public abstract MeasurementValue[] Values { get; set; }

        public MeasurementValue ValueByType(MeasurePointType type)
        {
            return Values.Where(t => t.ValueType == type).FirstOrDefault();
        }
        public MeasurementValue ValueByType(int index, MeasurePointType type)
        {
            return Values.Where(t => t.ValueType == type).Skip(index).FirstOrDefault();
        }
        public int CountByType(MeasurePointType type)
        {
            return Values.Where(t => t.ValueType == type).Count();
        }
        public List<MeasurementValue> ValuesByType(MeasurePointType type)
        {
            return Values.Where(t => t.ValueType == type).ToList();
        }
    }
}
