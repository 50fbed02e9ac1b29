using SqlSugar;

namespace DataEntity.Device
{
    /// <summary>
    /// A measuring point of a project.
    /// </summary>
    public class DeviceConfigPointModel
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string Id { get; set; }

        public string ProjectId { get; set; }

        public string PointName { get; set; }
    }
}
