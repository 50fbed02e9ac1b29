/*
 * Holds a range id with a name and an English name, and has no table attributes.
 */
namespace LandaRa.XDAL
{
    public class LiquidRange
    {
        public string liquid_range_id { get; set; }

        public string liquid_range_name { get; set; }

        public string liquid_range_name_en { get; set; }
    }
}
