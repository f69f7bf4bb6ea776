/*
 * Fixes the value type to ADC for RF mini logger acquisitions.
 */
using System.Xml.Serialization;
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireUser ;

public abstract class AcquireDataUserAdc_RfMiniLogger : AcquireDataUser_RfMiniLogger
{
    public override MeasurePointType ValueType => MeasurePointType.Adc;
}
