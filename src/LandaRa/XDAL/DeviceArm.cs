/*
 * Maps a device-arm row keyed by an integer, tied to a software information record.
 */
using SqlSugar;

namespace LandaRa.XDAL
{
    public class DeviceArm
    {
        [SugarColumn(IsPrimaryKey = true)]
        public int device_arm_id { get; set; }

        public string software_information_id { get; set; }
    }
}
