/*
 * Reads the DeviceArm rows that belong to one software record and writes an edited DeviceArm back,
 * each call opening its own SqlSugar client from BaseDB.GetInstance and disposing it when the call
 * returns.
 */
using DataRWDAL.Base;
using SqlSugar;
using System.Collections.Generic;

namespace LandaRa.XDAL
{
    public class DeviceArmDB : BaseDB
    {
        #region 公共数据

        /// <summary>
        /// 从数据库查询数据
        /// </summary>
        /// <returns></returns>
        public static List<DeviceArm> GetDeviceArmFromdb(string softwareId)
        {
            using (SqlSugarClient _db = BaseDB.GetInstance())
            {
                // Rows are matched with Equals on software_information_id, so an unknown id gives
                // an empty list rather than null.
                return _db.Queryable<DeviceArm>().Where(it => it.software_information_id.Equals(softwareId)).ToList();
            }
        }

        /// <summary>
        /// 数据库修改设备数据
        /// </summary>
        /// <param name="deviceArm">设备实体类</param>
        /// <returns></returns>
        public static int UpdateDeviceIntodb(DeviceArm deviceArm)
        {
            using (SqlSugarClient _db = BaseDB.GetInstance())
            {
                // Returns the affected row count; Updateable matches the row by the entity's
                // primary key.
                return _db.Updateable(deviceArm).ExecuteCommand();
            }
        }

        #endregion 公共数据
    }
}
