/*
 * Factory deletion request: get-only point type and GetAdjustInfo, plus settable Index and
 * DeleteIndex bytes.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.DeleteAcquiredFactory
{
    public interface IDeleteAcquiredDataFactory_Base
    {
        MeasurePointType ValueType { get; }
        byte Index { get; set; }
        byte GetAdjustInfo { get; }
        byte DeleteIndex { get; set; }
    }
}
