using System;
using SqlSugar;

namespace DataEntity
{
    /// <summary>
    /// An error awaiting or done with operator handling.
    /// </summary>
    public class ErrorStateModel
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string Id { get; set; }

        public int OperationState { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
