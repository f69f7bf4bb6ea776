/*
 * Empty abstract base that every device-specific measurement definition class derives from.
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.MeasurementDefinition;

[ClassNiceName("Measurement defintion")]
public abstract class MeasurementDefinitionData
{
}
