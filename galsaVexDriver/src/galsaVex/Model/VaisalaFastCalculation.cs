/*
 * Turns a dew point and a temperature into a percentage by evaluating one exponential curve at
 * both values and dividing the results. The curve's coefficients are chosen by temperature alone,
 * so the dew point uses the entry picked for the temperature.
 */
namespace galsaVex.Model;

public static class VaisalaFastCalculation
{
    private class FastCalcTableEntry
    {
        public double A { get; set; }
        public double m { get; set; }
        public double Tn { get; set; }
        public double[] TempRange { get; set; }
        public double maxError { get; set; }
    }

    /// <summary>
    /// Ranges overlap and together span -70 to 350, so one temperature can match several entries.
    /// </summary>
    private static FastCalcTableEntry[] FastCalcTable = {
        new FastCalcTableEntry {
            A = 6.1164410,
            m = 7.5913860,
            Tn = 240.7263,
            maxError = 0.083,
            TempRange = new double[] {-20.0, 50.0}
        },
        new FastCalcTableEntry {
            A = 6.0049180,
            m = 7.3379360,
            Tn = 229.3975,
            maxError = 0.017,
            TempRange = new double[] {50.0, 100.0}
        },
        new FastCalcTableEntry {
            A = 5.8565480,
            m = 7.2773100,
            Tn = 225.1033,
            maxError = 0.003,
            TempRange = new double[] {100.0, 150.0}
        },
        new FastCalcTableEntry {
            A = 6.0028590,
            m = 7.2903610,
            Tn = 227.1704,
            maxError = 0.007,
            TempRange = new double[] {150.0, 200.0}
        },
        new FastCalcTableEntry {
            A = 9.9806220,
            m = 7.3889310,
            Tn = 263.1239,
            maxError = 0.395,
            TempRange = new double[] {200.0, 350.0}
        },
        new FastCalcTableEntry {
            A = 6.0896130,
            m = 7.3350200,
            Tn = 230.3921,
            maxError = 0.368,
            TempRange = new double[] {0.0, 200.0}
        },
        new FastCalcTableEntry {
            A = 6.1147420,
            m = 9.7787070,
            Tn = 273.1466,
            maxError = 0.052,
            TempRange = new double[] {-70.0, 0.0}
        }
    };

    public static float HumidityFromDewPointAndTemp(float dp, float temp)
    {
        // Bounds are inclusive and ties go to the lowest maxError; for example, 25 matches the
        // -20..50 and 0..200 entries and gets the former, while 0 gets the -70..0 entry.
        var ent = FastCalcTable.Where(e => temp >= e.TempRange[0] && temp <= e.TempRange[1])
                    .OrderBy(e => e.maxError).FirstOrDefault();
        // A temperature outside every range, or NaN, gives NaN rather than an exception.
        if (ent == null) { return float.NaN; }
        
        float pws_dp = Pws(ent, dp);
        float pws_temp = Pws(ent, temp);
        // A dew point above the temperature gives more than 100, since nothing clamps the result.
        return 100f * (pws_dp / pws_temp);
    }

    private static float Pws(FastCalcTableEntry fct, float t)
    {
        // Computes A times 10 raised to m*t/(t+Tn) in double precision, then narrows it to float.
        return Convert.ToSingle((fct.A * Math.Pow(10.0, (fct.m * t)/(t + fct.Tn))));
    }
}
