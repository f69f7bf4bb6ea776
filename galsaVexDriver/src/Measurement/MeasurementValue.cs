/*
 * One measured value with its type and flags; ToString shows two decimals, so 21.456 prints as
 * 21.46.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Driver.Measurement;

public class MeasurementValue
{
	public MeasurePointType ValueType { get; set; }

	public MeasurePointFlags ValueFlags { get; set; }

	public float Value { get; set; }

	public override string ToString()
	{
		return string.Format("{0}: {1:0.00}", ValueType, Value);
	}
}
