/*
 * Probe base: Index always reads 0 and discards assignments, and the info byte is 0x00. ValueType
 * is left to subclasses, and date and reference value are plain auto-properties.
 */
using System;


namespace galsaVex.Driver.AcquireAdjustFactory
{
    public abstract class AcquireAdjustDataFactory_Probe : AcquireAdjustDataFactory
    {
        
        public override Byte Index 
        { 
            get => 0; 
            set {}
        }
        public override Byte GetAdjustInfo => 0x00;
        public override DateTime AdjustAcquireDate { get; set; }
        public override float RefValue { get; set; }
    }
}
