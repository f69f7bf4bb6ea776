/*
 * Base for the SAG command classes, each of which supplies its command number through SAGCommand,
 * plus nested data classes. SearchResult describes a found device and its measuring points,
 * AddDeviceConfig adds an interval, and AddDeviceConfigRf adds an RF address.
 */
using System.Collections.Generic;
using System.Linq;

namespace galsaVex.Driver.SAG
{
    public abstract class _SAGData
    {
        public abstract byte SAGCommand { get; }

        public class AddDeviceConfig : SearchResult
        {
            public int Interval { get; set; }

            /// <summary>
            /// Copies the fields and builds a new points list with ToList, so changing the config's
            /// list leaves sr.Points alone while the MeasurePoint objects stay shared; a null
            /// sr.Points throws.
            /// </summary>
            public static AddDeviceConfig FromSearchResult(SearchResult sr, int interval) => new AddDeviceConfig()
            {
                Serial = sr.Serial,
                Address = sr.Address,
                Description = sr.Description,
                Points = sr.Points.ToList(),
                DeviceType = sr.DeviceType,
                DeviceData = sr.DeviceData,
                Interval = interval,
            };
        }
        public class AddDeviceConfigRf : AddDeviceConfig
        {
            public byte RfAddress { get; set; }
        }

        public class SearchResult
        {
            public uint Serial { get; set; }
            public string Address { get; set; }
            public string Description { get; set; }
            public List<MeasurePoint> Points { get; set; }
            public Enums.SAG_SaveDeviceType DeviceType { get; set; }
            public string DeviceData { get; set; }

            public SearchResult()
            {
                // A new result starts with an empty list, so FromSearchResult can copy it without
                // a null check.
                Points = new List<MeasurePoint>();
            }

            public class MeasurePoint
            {
                public Enums.MeasurePointType PointType { get; set; }
                public int ProbeIndex { get; set; }
                public int PointIndex { get; set; }
            }
        }
    }
}
