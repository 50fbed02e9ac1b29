using System;
using SqlSugar;

namespace DataEntity.Device
{
    /// <summary>
    /// A parameter of a device method (Type: 1 input, 2 output, 3 hold).
    /// </summary>
    public class DeviceConfigMethodParametersModel
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string Id { get; set; }

        public string DeviceconfigId { get; set; }

        public string DeviceconfigMethodId { get; set; }

        public int Type { get; set; }

        public string ParameterName { get; set; }

        public int Sort { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
