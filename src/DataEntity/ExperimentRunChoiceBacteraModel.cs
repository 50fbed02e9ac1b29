using System;
using SqlSugar;

namespace DataEntity
{
    /// <summary>
    /// A colony picked during an experiment run; StartTime and EndTime are page filter bounds, not columns.
    /// </summary>
    public class ExperimentRunChoiceBacteraModel
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string RunChoiceBacteraId { get; set; }

        public string ExperimentId { get; set; }

        public string SourceBarcode { get; set; }

        public int Identification { get; set; }

        public DateTime TakePhotoTime { get; set; }

        [SugarColumn(IsIgnore = true)]
        public string IdentificationName { get; set; }

        [SugarColumn(IsIgnore = true)]
        public DateTime StartTime { get; set; }

        [SugarColumn(IsIgnore = true)]
        public DateTime EndTime { get; set; }
    }
}
