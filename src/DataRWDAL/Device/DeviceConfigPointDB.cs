/*
 * Read-only queries for device configuration points, each opening its own BaseDB client for a
 * single query.
 */
using DataEntity.Device;
using DataRWDAL.Base;
using System.Collections.Generic;
using System.Linq;
using SqlSugar;


namespace DataRWDAL.Device
{
    public class DeviceConfigPointDB : BaseDB
    {
        /// <summary>
        ///  获取点位列表
        /// </summary>
        /// <returns></returns>
        public static List<DeviceConfigPointModel> GetDevicePointByProjectId(string projectId)
        {
            using (SqlSugarClient db = BaseDB.GetInstance())
            {
                // Limited to one project and sorted by PointName ascending, so callers get the
                // points in alphabetical order.
                return db.Queryable<DeviceConfigPointModel>().Where(it => it.ProjectId.Equals(projectId))
                    .OrderBy(it => it.PointName, OrderByType.Asc).ToList();
            }
        }
        /// <summary>
        /// 获取点位详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DeviceConfigPointModel GetDevicePointById(string id)
        {
            using (SqlSugarClient db = BaseDB.GetInstance())
            {
                // Looks up by Id; null comes back when no point has that id.
                var info = db.Queryable<DeviceConfigPointModel>().Single(it => it.Id.Equals(id));
                return info;
            }
        }
    }
}
