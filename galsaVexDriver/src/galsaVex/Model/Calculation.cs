/*
 * Humidity and temperature conversions built on one saturation vapour pressure curve, where log10
 * of the pressure is a polynomial in absolute temperature with the constants a to g. Dew point and
 * frost point iterate a trial temperature until its saturation pressure equals the actual vapour
 * pressure, and specific humidity follows directly from that pressure. Each inverse, humidity from
 * a target value, is a bisection over the humidity range that reruns the matching forward
 * function. Errors in the humidity paths surface as NaN rather than exceptions, while the NTC,
 * logger count and interpolation helpers are plain closed-form formulas.
 */
using System;
using System.Linq;

namespace galsaVex.Model
{
    public static class Calculation
    {
        #region Humidity

        /// <summary>
        /// Relative humidity in percent is clamped into [MIN_HUMI, MAX_HUMI] before use, so zero or
        /// negative input is computed as MIN_HUMI and values above 100 as 100; the same bounds are
        /// the search range of the inverse functions.
        /// </summary>
        const float MIN_HUMI = 0.00012343418f;
        const float MAX_HUMI = 100f;

        public static float DewPointFromHumiAndTemp(float humi, float temp)
        {
            try
            {
                if (humi.nDef() || temp.nDef()) return float.NaN;

                humi = Math.Max(humi, MIN_HUMI);
                humi = Math.Min(humi, MAX_HUMI);

                double a = -2892.3693;
                double b = -2.892736;
                double c = -0.0049369728;
                double d = 5.606905E-06;
                double e = -4.645869E-09;
                double f = 3.7874E-12;
                double g = 19.4260451;
                double h = 0;
                double j = 0;
                double l = 0;
                double m = 0;
                double n = 0;
                double o = 0;
                double p = 0;
                double r = 0;
                double s = 0;
                double w = 0;
                var tempfh2o = temp;
                h = humi;
                // j is the humidity as a fraction and m the temperature in kelvin with a 273.16
                // offset, which the result subtracts again, so input and output share one scale.
                j = h / (100);
                m = tempfh2o + (273.16);
                // n is log10 of the saturation vapour pressure at m, and p = j·o is the actual
                // vapour pressure that the dew point's saturation pressure must reach.
                n = a / m + b * (Math.Log(m) / Math.Log(10)) + (c * m) + (d * Math.Pow(m, 2)) + (e * Math.Pow(m, 3)) + (f * Math.Pow(m, 4)) + g;
                o = Math.Pow(10, n);
                p = j * o;
                l = m;
                // Secant-style search from the air temperature: s and r are the pressure errors at
                // l and l + 0.05 K, w = 0.05·s/(r − s) is the step that zeroes the error along
                // that line, and the loop stops once a step is under 0.02 K. At 100 % humidity s
                // is 0 on the first pass, w is 0 and the air temperature comes back unchanged.
                do
                {
                    n = a / l + b * (Math.Log(l) / Math.Log(10)) + (c * l) + (d * Math.Pow(l, 2)) + (e * Math.Pow(l, 3)) + (f * Math.Pow(l, 4)) + g;
                    o = Math.Pow(10, n);
                    s = (o - (p));
                    l += 0.0500;
                    n = a / l + b * (Math.Log(l) / Math.Log(10)) + (c * l) + (d * Math.Pow(l, 2)) + (e * Math.Pow(l, 3)) + (f * Math.Pow(l, 4)) + g;
                    o = Math.Pow(10, n);
                    r = (o - (p));
                    l -= 0.0500;
                    w = 0.05 * s / (r - s);
                    l -= w;
                } while (!(Math.Abs(w) < 0.02));

                // Back to °C; any exception in the maths falls to the catch and yields NaN.
                l -= (273.16);
                return (float)System.Convert.ToSingle(l); // @C°
            }
            catch
            {
                return float.NaN; // @C°
            }
        }

        public static float FrostPointFromHumiAndTemp(float humi, float temp)
        {
            try
            {
                if (humi.nDef() || temp.nDef()) return float.NaN;

                humi = Math.Max(humi, MIN_HUMI);
                humi = Math.Min(humi, MAX_HUMI);

                double a = -2892.3693;
                double b = -2.892736;
                double c = -0.0049369728;
                double d = 5.606905E-06;
                double e = -4.645869E-09;
                double f = 3.7874E-12;
                double g = 19.4260451;
                double h = 0;
                double j = 0;
                double l = 0;
                double m = 0;
                double n = 0;
                double o = 0;
                double p = 0;
                double r = 0;
                double s = 0;
                double w = 0;
                var tempfi2o = temp;
                h = humi;
                j = h / (100);
                m = tempfi2o + (273.16);
                n = a / m + b * (Math.Log(m) / Math.Log(10)) + (c * m) + (d * Math.Pow(m, 2)) + (e * Math.Pow(m, 3)) + (f * Math.Pow(m, 4)) + g;
                o = Math.Pow(10, n);
                p = j * o;
                l = m;
                do
                {
                    n = a / l + b * (Math.Log(l) / Math.Log(10)) + (c * l) + (d * Math.Pow(l, 2)) + (e * Math.Pow(l, 3)) + (f * Math.Pow(l, 4)) + g;
                    o = Math.Pow(10, n);

                    // Below 273.16 K the trial saturation pressure is scaled by 1 −
                    // 0.01154·|ΔT|^0.9; e.g. 10 K below, the factor is about 1 − 0.01154·7.94 ≈
                    // 0.908.
                    if (l - 273.1600036621094 < 0)
                    {
                        o *= 1 - 0.01154 * Math.Pow((Math.Abs(l - 273.16)), 0.9);
                    }

                    s = (o - (p));
                    l += 0.0500;
                    n = a / l + b * (Math.Log(l) / Math.Log(10)) + (c * l) + (d * Math.Pow(l, 2)) + (e * Math.Pow(l, 3)) + (f * Math.Pow(l, 4)) + g;
                    o = Math.Pow(10, n);

                    // The same factor is applied at the +0.05 K sample so both errors in the step
                    // come from one curve; the target p is left uncorrected.
                    if (l - 273.1600036621094 < 0)
                    {
                        o *= 1 - 0.01154 * Math.Pow((Math.Abs(l - 273.16)), 0.9);
                    }

                    r = (o - (p));
                    l -= 0.0500;
                    w = 0.05 * s / (r - s);
                    l -= w;
                } while (!(Math.Abs(w) < 0.02));
                l -= (273.16);
                return (float)System.Convert.ToSingle(l); // @C°
            }
            catch
            {
                return float.NaN; // @C°
            }
        }

        public static float SpecificHumidityFromHumiAndTempAndPress(float humi, float temp, float press)
        {
            try
            {
                if (humi.nDef() || temp.nDef() || press.nDef()) return float.NaN;

                humi = Math.Max(humi, MIN_HUMI);
                humi = Math.Min(humi, MAX_HUMI);

                double a = -2892.3693;
                double b = -2.892736;
                double c = -0.0049369728;
                double d = 5.606905E-06;
                double e = -4.645869E-09;
                double f = 3.7874E-12;
                double g = 19.4260451;
                double h = 0;
                double i = 0;
                double j = 0;
                double l = 0;
                double m = 0;
                double n = 0;

                h = press;
                var tempfh2o = temp;
                j = humi;
                l = tempfh2o + (273.16);
                n = a / l + b * (Math.Log(l) / Math.Log(10)) + (c * l) + (d * Math.Pow(l, 2)) + (e * Math.Pow(l, 3)) + (f * Math.Pow(l, 4)) + g;
                m = Math.Pow(10, n);

                // i is the actual vapour pressure; if it exceeds press after rounding to three
                // decimals the result is NaN. press must be in the unit the saturation polynomial
                // yields.
                i = j / 100 * m;

                if (Math.Round(i, 3) > h) return float.NaN;

                // Equal to 621.97·i / ((h − i) + 0.62197·i) in g/kg; at i = h it reaches 1000
                // g/kg.
                return (float)System.Convert.ToSingle(
                    (1 / ((h - i) / (i * 621.97) + 0.001))
                ); // @g/kg
            }
            catch
            {
                return float.NaN; // @g/kg
            }
        }

        public static float HumidityFromDewPointAndTemp(float dp, float temp)
        {
            // Each inverse fixes temperature (and pressure) in a closure so ReverseCalc only
            // varies the humidity.
            var func = new Func<float, float>(par => DewPointFromHumiAndTemp(par, temp));
            return ReverseCalc(dp, MIN_HUMI, MAX_HUMI, func);
        }

        public static float HumidityFromFrostPointAndTemp(float fp, float temp)
        {
            var func = new Func<float, float>(par => FrostPointFromHumiAndTemp(par, temp));
            return ReverseCalc(fp, MIN_HUMI, MAX_HUMI, func);
        }

        public static float HumidityFromSpecHumdiAndTempAndPressure(float specHumi, float temp, float press)
        {
            var func = new Func<float, float>(par => SpecificHumidityFromHumiAndTempAndPress(par, temp, press));
            return ReverseCalc(specHumi, MIN_HUMI, MAX_HUMI, func);
        }

        /// <summary>
        /// Bisection that assumes calcFunc rises with its argument: a result below value moves the
        /// low bound up, otherwise the high bound comes down. It stops when two successive results
        /// are exactly equal as floats and returns the last trial; a NaN result or more than 1000
        /// iterations gives NaN. A target outside the reachable range drives the trial toward
        /// lowRange or highRange instead of failing.
        /// </summary>
        private static float ReverseCalc(float value, float lowRange, float highRange, Func<float, float> calcFunc) 
        {
            try
            {
                int iter = 0;
                // First trial is the midpoint, about 50.00006 for the humidity range.
                float trial = (lowRange + ((highRange - lowRange) / 2f));
                float calt = calcFunc(trial);
                float last = float.NaN;

                do
                {
                    if (calt < value)
                        lowRange = trial;
                    else
                        highRange = trial;

                    trial = lowRange + (highRange - lowRange) / 2f;
                    last = calt;
                    calt = calcFunc(trial);

                    if(calt.nDef()) return float.NaN;
                    if ((iter += 1) > 1000) return float.NaN;
                } while (calt != last);

                return trial;
            }
            catch (Exception)
            {
                return float.NaN;
            }
        }

        #endregion

        #region Temperature

        /// <summary>
        /// Calculate [ °C ]
        /// </summary>
        /// <param name="resistance"></param>
        /// <param name="b"></param>
        /// <param name="r25"></param>
        /// <returns></returns>
        public static float NTCTemp(float resistance, float b, float r25)
        {
            // Beta equation 1/T = ln(R/R25)/B + 1/298.15 K; resistance and r25 appear only as a
            // ratio, so any shared unit works, and resistance equal to r25 gives 25 °C.
            float v = (float)Math.Log(resistance / r25);
            v /= b;
            v += (float)1/(273.15f + 25);
            v = (float)1 / v;
            v -= 273.15f;

            return v;
        }

        /// <summary>
        ///  Calculate [ kOhm ] 
        /// </summary>
        /// <param name="temperature"></param>
        /// <param name="b"></param>
        /// <param name="r25"></param>
        /// <returns></returns>
        public static float NTCResistor(float temperature, float b, float r25)
        {
            // Inverse of NTCTemp, R = R25·exp(B·(1/T − 1/298.15)) in r25's unit; 25 °C returns r25
            // itself.
            float v = (float)1 / (temperature + 273.15f) - (float)1 / (273.15f + 25);
            v = b * v;
            v = (float)Math.Exp(v);
            v = r25 * v;

            return v;
        }

        /// <summary>
        /// Calculate [counts]
        /// </summary>
        /// <param name="r">kOhm</param>
        /// <param name="rv">kOhm</param>
        /// <returns></returns>
        public static float RfMiniLoggerRtoCounts(float r, float rv)
        {
            // Divider count on a 16368 full scale, 16368·r/(r + rv), unrounded; r equal to rv
            // gives 8184.
            return (16368 / ((rv / r) + 1));
        }

        #endregion

        /// <summary>
        /// Interpolate y at x betreen points
        ///  0        1  
        /// (x0, y0), (x1, y1) 
        /// </summary>
        /// <param name="x0"></param>
        /// <param name="y0"></param>
        /// <param name="x1"></param>
        /// <param name="y1"></param>
        /// <param name="x"></param>
        /// <returns></returns>
         public static float Lerp(float x0, float y0, float x1, float y1, float x)
        {
            // Straight line through both points, extrapolating beyond them too; (0,10),(10,20) at
            // x = 5 gives 15, and equal x0 and x1 divide by zero.
            return (y0) + (y1 - y0) * ((x - x0) / (x1 - x0));
        }
    }
}
