using System.Collections.Generic;

namespace DataEntity.User
{
    /// <summary>
    /// A menu tree node for role views (not a table).
    /// </summary>
    public class RoleMenu
    {
        public string rolemenuid { get; set; }

        public string rolemenuname { get; set; }

        public string rolemenuChildIds { get; set; }

        public List<RoleMenu> rolemenuchildren { get; set; }
    }
}
