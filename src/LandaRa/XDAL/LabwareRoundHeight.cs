/*
 * Pairs an integer id with a height name and has no table attributes.
 */
namespace LandaRa.XDAL
{
    public class LabwareRoundHeight
    {
        public int roundheight_id { get; set; }

        public string roundheight_name { get; set; }
    }
}
