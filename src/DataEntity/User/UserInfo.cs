/*
 * Maps a user account row of t_userinfo for SqlSugar; only id is renamed, to column Id, and every
 * other mapped property uses its own name as the column name. SqlSugar skips authorityname on
 * reads and writes, so any code that shows the role name has to fill it itself.
 */
using System;
using SqlSugar;

namespace DataEntity.User
{
    /// <summary>
    /// A user account (table t_userinfo); authorityname is the role name, not a column.
    /// </summary>
    [SugarTable("t_userinfo")]
    public class UserInfo
    {
        [SugarColumn(IsPrimaryKey = true, ColumnName = "Id")]
        public string id { get; set; }

        public string authority { get; set; }

        public int status { get; set; }

        public string username { get; set; }

        public string userpwd { get; set; }

        public string truename { get; set; }

        public int loginstate { get; set; }

        /// <summary>
        /// DateTime is a non-nullable struct, so an entity built without setting this,
        /// EffectiveDate, LockTime, createtime or modifytime carries DateTime.MinValue.
        /// </summary>
        public DateTime logintime { get; set; }

        [SugarColumn(IsIgnore = true)]
        public string authorityname { get; set; }

        public string department { get; set; }

        public string phone { get; set; }

        public string email { get; set; }

        public DateTime EffectiveDate { get; set; }

        public string pcmac { get; set; }

        public string pcip { get; set; }

        public string authorize { get; set; }

        public string Remark { get; set; }

        public int loginerrornum { get; set; }

        public DateTime LockTime { get; set; }

        public string createname { get; set; }

        public DateTime createtime { get; set; }

        public string modifyname { get; set; }

        public DateTime modifytime { get; set; }
    }
}
