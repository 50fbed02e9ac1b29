/*
 * Reads, inserts and updates DevicePositionModel rows scoped to a project. Each method opens its
 * own instance from GetInstance and disposes it before returning, and the writes return what
 * ExecuteCommand reports.
 */
using DataEntity.Device;
using DataRWDAL.Base;
using System.Collections.Generic;
using System.Linq;

namespace DataRWDAL.Device
{
    public class DevicePositionDB : BaseDB
    {
        /// <summary>
        /// 根据ID获取位置信息
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public static DevicePositionModel GetInfodById(string projectId, string deviceId)
        {
            using (var db = GetInstance())
            {
                // Both the position Id and the project must match, so a deviceId stored under
                // another project yields no row; Single expects at most one match.
                return db.Queryable<DevicePositionModel>().Single(it => it.Id.Equals(deviceId) && it.ProjectId.Equals(projectId));
            }
        }

        /// <summary>
        /// 根据ProjectID查询位置
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public static List<DevicePositionModel> GetInfoALL(string projectId)
        {
            using (var db = GetInstance())
            {
                // Returns all positions of the project ordered by Name ascending.
                return db.Queryable<DevicePositionModel>().Where(it => it.ProjectId.Equals(projectId)).OrderBy(it => it.Name, SqlSugar.OrderByType.Asc).ToList();
            }
        }

        /// <summary>
        /// 添加一条信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>

        public static int Add(DevicePositionModel model)
        {
            using (var db = GetInstance())
            {
                // Add and Update return the value of ExecuteCommand, the number of affected rows.
                return db.Insertable(model).ExecuteCommand();
            }
        }

        /// <summary>
        /// 根据ID更新位置信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int Update(DevicePositionModel model)
        {
            using (var db = GetInstance())
            {
                return db.Updateable(model).ExecuteCommand();
            }
        }
    }
}
