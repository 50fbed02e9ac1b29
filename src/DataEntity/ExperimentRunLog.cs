namespace DataEntity
{
    /// <summary>
    /// A run log entry, inserted as an ExperimentModel row (no table of its own).
    /// </summary>
    public class ExperimentRunLog
    {
        public string Id { get; set; }

        public int Status { get; set; }

        public int OperationType { get; set; }
    }
}
