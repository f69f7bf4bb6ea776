/*
 * Reuses the TF5A property layout for firmware HF32A with property id 16, hiding only
 * DisplayBrightness from property browsing.
 */
using System.ComponentModel;
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Properties;

[FirmwareIdPropertyIdIdentify(FirmwareID.HF32A, 16)]
public class PropertiesData_TF52A : PropertiesData_TF5A
{
    [Browsable(false)]
    public override DisplayBrightness DisplayBrightness { get; set; }
}
