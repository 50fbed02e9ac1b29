/*
 * Maps a software information row whose string key other rows reference through
 * software_information_id; is_available is an int.
 */
using SqlSugar;

namespace LandaRa.XDAL
{
    public class SoftwareInformation
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string software_information_id { get; set; }

        public string software_device_number { get; set; }

        public int is_available { get; set; }
    }
}
