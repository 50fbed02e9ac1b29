using System;
using SqlSugar;

namespace DataEntity.Device
{
    /// <summary>
    /// A method of a configured device.
    /// </summary>
    public class DeviceConfigMethodModel
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string Id { get; set; }

        public string DeviceconfigId { get; set; }

        public string ParameterName { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
