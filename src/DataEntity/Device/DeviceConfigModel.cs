/*
 * Maps a device configuration row for SqlSugar, keyed by the string Id and linked to a project by
 * ProjectId; ViewType and DisableState are plain integers.
 */
using System;
using SqlSugar;

namespace DataEntity.Device
{
    /// <summary>
    /// A configured device of a project.
    /// </summary>
    public class DeviceConfigModel
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string Id { get; set; }

        public string Name { get; set; }

        public string ProjectId { get; set; }

        public int ViewType { get; set; }

        public int DisableState { get; set; }

        public DateTime CreateTime { get; set; }

        public string EquipmentImg { get; set; }
    }
}
