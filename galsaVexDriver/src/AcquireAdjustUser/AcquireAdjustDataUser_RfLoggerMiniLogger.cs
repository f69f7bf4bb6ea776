/*
 * Shared base for the user RF mini-logger classes. Index reads 0 and drops writes, the info byte
 * is 0, and date and reference value are plain auto-properties.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireAdjustUser
{
    public abstract class AcquireAdjustDataUser_RfLoggerMiniLogger : AcquireAdjustDataUserRf
    {
        public override Byte Index 
        { 
            get => 0; 
            set {}
        }

        public override Byte GetAdjustInfo => 0;

        public override DateTime AdjustAcquireDate { get; set; }
        public override float RefValue { get; set; }
    }
}
