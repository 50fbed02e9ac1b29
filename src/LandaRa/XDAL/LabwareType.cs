/*
 * Maps a labware-type row keyed by the string labwaretype_id; the example seeds ids "1" and "2",
 * which differ in is_default_type.
 */
using SqlSugar;

namespace LandaRa.XDAL
{
    public class LabwareType
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string labwaretype_id { get; set; }

        public string labwaretype_name { get; set; }

        public string labware_well_name_en { get; set; }

        public int labware_type_status { get; set; }

        public int is_default_type { get; set; }
    }
}
