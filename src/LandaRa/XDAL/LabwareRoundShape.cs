/*
 * Pairs an integer id with a shape name and has no table attributes.
 */
namespace LandaRa.XDAL
{
    public class LabwareRoundShape
    {
        public int roundshape_id { get; set; }

        public string roundshape_name { get; set; }
    }
}
