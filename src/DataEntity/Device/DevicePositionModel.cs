using SqlSugar;

namespace DataEntity.Device
{
    /// <summary>
    /// A device position of a project.
    /// </summary>
    public class DevicePositionModel
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string Id { get; set; }

        public string ProjectId { get; set; }

        public string Name { get; set; }
    }
}
