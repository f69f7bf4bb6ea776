/*
 * Exposes the PCB temperature as a float, together with a signed 16-bit offset.
 */
using System;

namespace galsaVex.Driver.Status
{
    public interface IStatusData_PCBTemp
    {
        Int16 PcbTempOffset { get; set; }
        float PcbTemp { get; set; }
    }
}
