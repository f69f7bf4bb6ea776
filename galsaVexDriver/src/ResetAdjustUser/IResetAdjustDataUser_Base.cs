/*
 * User adjust reset with the same four members as the factory variant.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Driver.ResetAdjustUser
{
    public interface IResetAdjustDataUser_Base
    {
        MeasurePointType ValueType { get; }
        byte Index { get; set; }
        byte GetAdjustInfo { get; }
        DateTime ResetDate { get; set; }
    }
}
