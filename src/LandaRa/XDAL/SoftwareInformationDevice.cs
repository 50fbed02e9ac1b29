/*
 * Maps a row keyed by an integer id and linked to a software information record.
 */
using SqlSugar;

namespace LandaRa.XDAL
{
    public class SoftwareInformationDevice
    {
        [SugarColumn(IsPrimaryKey = true)]
        public int id { get; set; }

        public string software_information_id { get; set; }
    }
}
