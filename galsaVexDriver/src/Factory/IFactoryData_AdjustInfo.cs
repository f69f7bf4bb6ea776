/*
 * Pairs a byte AdjustId with its DateTime AdjustDate, both settable.
 */
using System;

namespace galsaVex.Driver.Factory
{
    public interface IFactoryData_AdjustInfo
    {
        byte AdjustId { get; set; }
        DateTime AdjustDate { get; set; }
    }
}
