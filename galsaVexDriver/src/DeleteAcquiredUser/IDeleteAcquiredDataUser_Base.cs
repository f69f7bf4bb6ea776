/*
 * User deletion request with the same four members as the factory variant.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.DeleteAcquiredUser
{
    public interface IDeleteAcquiredDataUser_Base
    {
        MeasurePointType ValueType { get; }
        byte Index { get; set; }
        byte GetAdjustInfo { get; }
        byte DeleteIndex { get; set; }
    }
}
