/*
 * User-reset base for RF mini-loggers whose Index setter discards values, so Index and adjust info
 * are always 0.
 */
using System;
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.ResetAdjustUser;

public abstract class ResetAdjustDataUser_RfMiniLogger : ResetAdjustDataUserRf {
    public override byte Index {
        get => 0;
        set { }
    }

    public override byte GetAdjustInfo => 0;

    public override DateTime ResetDate { get; set; }
}
