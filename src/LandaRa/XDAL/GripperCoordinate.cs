/*
 * Links a software record, an integer arm id and a lattice_num string.
 */
namespace LandaRa.XDAL
{
    public class GripperCoordinate
    {
        public string software_information_id { get; set; }

        public int device_arm_id { get; set; }

        public string lattice_num { get; set; }
    }
}
