using SqlSugar;

namespace DataEntity.Device
{
    /// <summary>
    /// A device type of a project.
    /// </summary>
    public class DeviceConfigTypeModel
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string Id { get; set; }

        public string ProjectId { get; set; }
    }
}
