/*
 * Maps one rack-layer row keyed by a string id; software_information_id is the same name as
 * SoftwareInformation's key.
 */
using System;
using SqlSugar;

namespace DataEntity.Rack
{
    /// <summary>
    /// A layer of a rack setting.
    /// </summary>
    public class RacksetLayerModel
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string id { get; set; }

        public string software_information_id { get; set; }

        public int rack_num { get; set; }

        public int rack_layer { get; set; }

        public DateTime create_time { get; set; }
    }
}
