/*
 * Holds only an integer bacteria_color_id and declares no SqlSugar key.
 */
namespace LandaRa.XDAL
{
    public class BacteriaColor
    {
        public int bacteria_color_id { get; set; }
    }
}
