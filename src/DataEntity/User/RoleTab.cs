using SqlSugar;

namespace DataEntity.User
{
    /// <summary>
    /// A role and its comma-separated menu ids (table t_roles).
    /// </summary>
    [SugarTable("t_roles")]
    public class RoleTab
    {
        [SugarColumn(IsPrimaryKey = true, ColumnName = "Id")]
        public string role_id { get; set; }

        [SugarColumn(ColumnName = "Name")]
        public string name { get; set; }

        [SugarColumn(ColumnName = "MenuId")]
        public string menu_id { get; set; }
    }
}
