using SqlSugar;

namespace DataEntity.Rack
{
    /// <summary>
    /// The rack configuration of a software information record.
    /// </summary>
    public class RackConfigModel
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string id { get; set; }

        public string software_information_id { get; set; }
    }
}
