/*
 * Base for RF logger delete-user-acquired variants. Index and DeleteIndex are caller-settable,
 * adjust info is fixed at zero, and the command and timeout come from DeleteAcquiredDataUserRf.
 */
using System;
using galsaVex;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;
using galsaVex.Driver.CallBackMessages;

namespace galsaVex.Driver.DeleteAcquiredUser
{
    public abstract class DeleteAcquiredDataUser_RfLogger
            : DeleteAcquiredDataUserRf
    {
        public override byte Index { get; set; }
        public override byte GetAdjustInfo { get { return 0x00; } }
        public override byte DeleteIndex { get; set; }
    }
}
