/*
 * User adjust request with the same members as the factory one: get-only ValueType and
 * GetAdjustInfo, settable Index, DeleteAcquired and AdjustDate.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Driver.AdjustUser
{
    public interface IAdjustDataUser_Base
    {
        MeasurePointType ValueType { get; }
        byte Index { get; set; }
        byte GetAdjustInfo { get; }
        bool DeleteAcquired { get; set; }
        DateTime AdjustDate { get; set; }
    }
}
