using SqlSugar;

namespace DataEntity.User
{
    /// <summary>
    /// A menu entry and its comma-separated child ids (table t_menu).
    /// </summary>
    [SugarTable("t_menu")]
    public class MenuTab
    {
        [SugarColumn(IsPrimaryKey = true, ColumnName = "Id")]
        public string menu_id { get; set; }

        [SugarColumn(ColumnName = "Name")]
        public string name { get; set; }

        [SugarColumn(ColumnName = "ChildrenId")]
        public string children_id { get; set; }

        [SugarColumn(ColumnName = "Level")]
        public int level { get; set; }

        public int state { get; set; }
    }
}
