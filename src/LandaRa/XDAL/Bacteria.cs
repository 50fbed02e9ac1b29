/*
 * Maps a colony-type row with a string key; the example seeds and reads back bacteria_id "1".
 */
using SqlSugar;

namespace LandaRa.XDAL
{
    public class Bacteria
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string bacteria_id { get; set; }

        public string bacteria_name { get; set; }

        public int bacteria_status { get; set; }

        public int is_default_type { get; set; }
    }
}
