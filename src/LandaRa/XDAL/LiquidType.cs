/*
 * Maps a liquid-type row keyed by the string liquid_type_id, with a local and an English name; an
 * unset timestamp is DateTime.MinValue.
 */
using System;
using SqlSugar;

namespace LandaRa.XDAL
{
    public class LiquidType
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string liquid_type_id { get; set; }

        public string liquid_type_name { get; set; }

        public string liquid_type_name_en { get; set; }

        public int is_default_type { get; set; }

        public int liquid_type_status { get; set; }

        public DateTime timestamp { get; set; }
    }
}
