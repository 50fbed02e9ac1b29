namespace DataEntity
{
    /// <summary>
    /// A run log entry (table ExperimentRunLog).
    /// </summary>
    public class ExperimentRunLog
    {
        public string Id { get; set; }

        public int Status { get; set; }

        public int OperationType { get; set; }
    }
}
