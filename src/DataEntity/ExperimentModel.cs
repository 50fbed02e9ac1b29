/*
 * Maps an experiment row keyed by the string Id; Status and OperationType are plain integers.
 */
using SqlSugar;

namespace DataEntity
{
    /// <summary>
    /// An experiment record.
    /// </summary>
    public class ExperimentModel
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string Id { get; set; }

        public int Status { get; set; }

        public int OperationType { get; set; }
    }
}
