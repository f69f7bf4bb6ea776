using System;

namespace galsaVex.Driver.Measurement
{
    public interface IMeasurementData_MeasureTime 
    {
        /// <summary>
        /// Time when measure was taken
        /// </summary>
        DateTime MeasureTime { get; set; }
    }
}
