/*
 * Static gas-flow unit conversions: litres per minute to cubic metres per second, volume flow
 * between two pressure and temperature states, and volume flow to mean velocity in a round pipe.
 */
using System;

namespace galsaVex.Model
{
    public static class AF4FlowCalculation
    {
        public const float DIN1945_TEMP_C = 20f;
        public const float DIN1945_PRESS_BAR = 1f;
        public const float DIN1343_TEMP_C = 0f;
        public const float DIN1343_PRESS_BAR = 1.01325f;

        public static float LiterPerMinuteToCubicMeterPerSecond(float vflow_l_s)
        {
            // l/min = 1 /1000 / 60 m3/s

            return vflow_l_s / 1000 / 60;
        }

        /// <summary>
        /// Temperatures in °C, pressures in any shared unit; e.g. 60 at 1 bar and 20 °C rescaled to
        /// 1.01325 bar and 0 °C gives about 55.2.
        /// </summary>
        public static float VolumeFlowToVolumeFlow(float vflow1, float p1, float p2, float t1, float t2)
        {
            // Vflow2 = Volflow1 * (P1/P2) * ( (T2 + 273.15) / (T1 + 273.15) )
            return vflow1 * (p1/p2) * ((t2 + 273.15f) / (t1 + 273.15f));;
        }

        public static float CubicMeterPerSecondToMeterPerSecond(float vflow_m3_s, float diameter_m)
        {
            // m3/s = π/4 * D^2

            return System.Convert.ToSingle( vflow_m3_s / (0.25 * Math.PI * Math.Pow(diameter_m , 2)) );
        }
    }
}
