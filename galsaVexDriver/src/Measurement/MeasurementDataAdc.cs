/*
 * Abstract base for ADC measurement sets that looks up entries in Values by MeasurePointType,
 * keeping array order; derived classes supply the storage for Serial and Values.
 */
using System.Collections.Generic;
using System.Linq;
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Measurement
{
    [ClassNiceName ("MeasurementAdc")]
    public abstract class MeasurementDataAdc : IMeasurementDataAdc_Base
    {
        public abstract uint Serial { get; set; }
        public abstract MeasurementValueAdc[ ] Values { get; set; }

        public MeasurementValueAdc? ValueByType (MeasurePointType type)
        {
            return Values.Where (t => t.ValueType == type).FirstOrDefault ( );
        }

        /// <summary>
        /// index counts only entries of the requested type, so with two such entries index 1
        /// returns the second one and index 2 returns null.
        /// </summary>
        public MeasurementValueAdc? ValueByType (int index, MeasurePointType type)
        {
            return Values.Where (t => t.ValueType == type).Skip (index).FirstOrDefault ( );
        }

        public int CountByType (MeasurePointType type)
        {
            return Values.Where (t => t.ValueType == type).Count ( );
        }

        public List<MeasurementValueAdc> ValuesByType (MeasurePointType type)
        {
            return Values.Where (t => t.ValueType == type).ToList ( );
        }
    }
}
