/*
 * Maps one lattice slot keyed by the string lattice_id, tied to a software record and an integer
 * arm id; is_trash is an int flag.
 */
using SqlSugar;

namespace LandaRa.XDAL
{
    public class Lattice
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string lattice_id { get; set; }

        public string lattice_num { get; set; }

        public string software_information_id { get; set; }

        public int device_arm_id { get; set; }

        public int is_trash { get; set; }
    }
}
