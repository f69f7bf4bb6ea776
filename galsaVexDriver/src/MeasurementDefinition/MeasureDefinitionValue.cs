/*
 * One definition channel: a measure type with its minimum and maximum, printed by ToString as
 * type: min..max.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Driver.MeasurementDefinition;

public class MeasureDefinitionValue
{
	public MeasurePointType ValueType { get; set; }

	public float ValueMin { get; set; }

	public float ValueMax { get; set; }

	public override string ToString()
	{
		return string.Format("{0}: {1}..{2}", ValueType, ValueMin, ValueMax);
	}
}
