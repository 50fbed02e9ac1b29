/*
 * Maps an audit entry keyed by a string Id, with its operation type stored as text.
 */
using System;
using SqlSugar;

namespace LandaRa.XDAL
{
    public class OperateAuditLog
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string Id { get; set; }

        public string OperateType { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
