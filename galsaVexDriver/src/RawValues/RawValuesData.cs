/*
 * Empty abstract base that the firmware-specific raw-value readout classes derive from.
 */
using System.Xml.Serialization;
using galsaVex.Attributes;

namespace galsaVex.Driver.RawValues;

[ClassNiceName("Raw values")]
public abstract class RawValuesData {

}
