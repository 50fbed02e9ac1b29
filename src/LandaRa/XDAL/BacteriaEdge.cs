/*
 * Holds only an integer bacteria_edge_id, with no table attributes.
 */
namespace LandaRa.XDAL
{
    public class BacteriaEdge
    {
        public int bacteria_edge_id { get; set; }
    }
}
