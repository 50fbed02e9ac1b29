using SqlSugar;

namespace DataEntity.Rack
{
    /// <summary>
    /// A position or rack setting of a software information record.
    /// </summary>
    public class PositionModel
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string id { get; set; }

        public string name { get; set; }

        public string software_information_id { get; set; }

        public string relation_Id { get; set; }

        public int type { get; set; }
    }
}
