/*
 * Maps one accuracy record keyed by a string id, pairing liquid_target_volume with
 * liquid_Real_volume for a liquid type, range and arm.
 */
using SqlSugar;

namespace LandaRa.XDAL
{
    public class LiquidAccuracy
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string liquidaccuracy_Id { get; set; }

        public double liquid_range_id { get; set; }

        public double device_arm_id { get; set; }

        public string liquidtype_Id { get; set; }

        public double liquid_target_volume { get; set; }

        public double liquid_Real_volume { get; set; }
    }
}
