/*
 * Pairs an integer id with a diameter name and has no table attributes.
 */
namespace LandaRa.XDAL
{
    public class LabwareRoundDiameter
    {
        public int roundiameter_id { get; set; }

        public string roundiameter_name { get; set; }
    }
}
