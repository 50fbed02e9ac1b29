/*
 * Read-only queries for device configuration types, each using a fresh BaseDB client.
 */
using System.Collections.Generic;
using DataRWDAL.Base;
using DataEntity.Device;
using SqlSugar;
using System.Linq;

namespace DataRWDAL.Device
{
    public class DeviceConfigTypeDB : BaseDB
    {
     
        /// <summary>
        /// 获取所有列表
        /// </summary>
        /// <returns>数据列表</returns>
        public static List<DeviceConfigTypeModel> GetAlllList(string projectId)
        {
            using (SqlSugarClient db = BaseDB.GetInstance())
            {
                // Only rows of the given project are returned, with no ORDER BY, so their order is
                // whatever the database returns.
                return db.Queryable<DeviceConfigTypeModel>().Where(it=>it.ProjectId.Equals(projectId)).ToList();
            }
        }
 
        #region 基础

        /// <summary>
        /// 根据ID获取对象
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        public static DeviceConfigTypeModel GetInfodById(string id)

        {
            using (SqlSugarClient db = BaseDB.GetInstance())
            {
                // Looks up by Id; null comes back when no type has that id.
                var info = db.Queryable<DeviceConfigTypeModel>().Single(it => it.Id.Equals(id));
                return info;
            }
        }
      
        #endregion

    }
}
