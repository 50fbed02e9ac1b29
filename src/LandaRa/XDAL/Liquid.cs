/*
 * Maps a liquid row. SqlSugar ignores device_arm_id, so the table never supplies or stores it and
 * it starts null.
 */
using SqlSugar;

namespace LandaRa.XDAL
{
    public class Liquid
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string liquid_id { get; set; }

        public string liquid_name { get; set; }

        public int liquid_status { get; set; }

        [SugarColumn(IsIgnore = true)]
        public string device_arm_id { get; set; }
    }
}
