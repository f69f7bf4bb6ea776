/*
 * Only the float Value can be set; ValueType, Index and GetAdjustInfo are read-only.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Gewichten
{
    public interface IGewichtenData_Base
    {
        MeasurePointType ValueType { get; }
        byte Index { get; }
        byte GetAdjustInfo { get; }
        float Value { get; set; }
    }
}
