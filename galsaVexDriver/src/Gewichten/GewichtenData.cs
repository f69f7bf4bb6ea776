namespace galsaVex.Driver.Gewichten;

/// <summary>
/// Subclasses fix the channel index, the adjust info and the value type.
/// </summary>
public abstract class GewichtenData : IGewichtenData_Base
{
    public abstract Enums.MeasurePointType ValueType { get; }

    public abstract byte Index { get; }

    public abstract byte GetAdjustInfo { get; }

    public abstract float Value { get; set; }
}

/// <summary>
/// For single-channel probes both the index and the adjust info are 0; only Value can be set.
/// </summary>
public abstract class GewichtenData_Probe : GewichtenData
{
    /// <summary>
    /// Dieses Minilogger hat nur einen Kanal, der 0 is.
    /// </summary>
    public override byte Index => 0;

    /// <summary>
    /// Dieses Minilogger hat keine Legierung
    /// </summary>
    public override byte GetAdjustInfo => 0;

    public override float Value { get; set; }
}
