/*
 * Maps one labware definition for SqlSugar, keyed by the string labware_id. labware_type_id is a
 * string like LabwareType's key labwaretype_id, and labware_type is a separate string. Geometry
 * and tip settings are doubles, and quit_tip, is_filter and is_lls are int flags. x, y and z are
 * stored as strings rather than numbers, so arithmetic on them needs parsing first.
 */
using SqlSugar;

namespace LandaRa.XDAL
{
    public class Labware
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string labware_id { get; set; }

        public string labware_name { get; set; }

        public string labware_type { get; set; }

        public string labware_type_id { get; set; }

        public int labware_status { get; set; }

        /// <summary>
        /// This is the same field name that LabwareType, LiquidType and Bacteria use.
        /// </summary>
        public int is_default_type { get; set; }

        public double labware_height { get; set; }

        public double well_bottom_height { get; set; }

        public double well_height { get; set; }

        public string tip_loaded_type { get; set; }

        public string tip_name { get; set; }

        public double tip_volume_max { get; set; }

        public double tip_use_volume_max { get; set; }

        public double tip_air_volume { get; set; }

        public double tip_length { get; set; }

        public double tip_header_height { get; set; }

        public double tip_cone_height { get; set; }

        public double tip_cone_radius_max { get; set; }

        public double tip_cone_radius_min { get; set; }

        public double press_tip_power { get; set; }

        public double press_tip_depth { get; set; }

        public double press_tipinto_depth { get; set; }

        public int quit_tip { get; set; }

        public int is_filter { get; set; }

        public int is_lls { get; set; }

        public string piled_script { get; set; }

        public string x { get; set; }

        public string y { get; set; }

        public string z { get; set; }
    }
}
