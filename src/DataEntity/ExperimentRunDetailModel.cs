using SqlSugar;

namespace DataEntity
{
    /// <summary>
    /// A step of a colony's run, keyed by RunChoiceBacteraId and StepIndex.
    /// </summary>
    public class ExperimentRunDetailModel
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string RunChoiceBacteraId { get; set; }

        [SugarColumn(IsPrimaryKey = true)]
        public int StepIndex { get; set; }

        public string ExperimentId { get; set; }
    }
}
