/*
 * Abstract root of the factory adjustment payloads: it declares the five fields every subclass
 * serializes and stamps the acquisition date when an instance is built.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireAdjustFactory
{
    public abstract class AcquireAdjustDataFactory : IAcquireAdjustDataFactory_Base
    {
        public AcquireAdjustDataFactory()
        {
            // This is a virtual call, so the derived override's setter stores the current UTC
            // time.
            AdjustAcquireDate = DateTime.UtcNow;
        }

        public abstract MeasurePointType ValueType { get; }
        public abstract Byte Index { get; set; } 
        public abstract Byte GetAdjustInfo { get; }
        public abstract DateTime AdjustAcquireDate { get; set; }
        public abstract float RefValue { get; set; }
    }
}
