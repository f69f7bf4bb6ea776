/*
 * Abstract base for the delete-factory-acquired variants that derive from it, leaving value type,
 * index, adjust info and delete index to subclasses.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.DeleteAcquiredFactory
{
    public abstract class DeleteAcquiredDataFactory : IDeleteAcquiredDataFactory_Base
    {
        public abstract MeasurePointType ValueType { get; }
        public abstract byte Index { get; set; }
        public abstract byte GetAdjustInfo { get; }
        public abstract byte DeleteIndex { get; set; }
    }
}
