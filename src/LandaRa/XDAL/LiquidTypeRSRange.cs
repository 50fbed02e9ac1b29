/*
 * Links a liquid, a liquid type, a range and an arm by string ids, with an integer status.
 */
namespace LandaRa.XDAL
{
    public class LiquidTypeRSRange
    {
        public string liquid_id { get; set; }

        public string liquid_type_id { get; set; }

        public string liquid_range_id { get; set; }

        public string device_arm_id { get; set; }

        public int liquid_rs_status { get; set; }
    }
}
