using System.Collections.Generic;
using SqlSugar;

namespace XCommon.SqlSugar
{
    /// <summary>
    /// Custom SQL functions handed to every client; none is defined.
    /// </summary>
    public static class ExtMethods
    {
        /// <summary>
        /// 自定义函数列表
        /// </summary>
        public static List<SqlFuncExternal> GetExpMethods => new List<SqlFuncExternal>();
    }
}
