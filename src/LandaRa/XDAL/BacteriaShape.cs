/*
 * Holds only an integer bacteria_shape_id, with no key attribute.
 */
namespace LandaRa.XDAL
{
    public class BacteriaShape
    {
        public int bacteria_shape_id { get; set; }
    }
}
