/*
 * Data access for device configuration method parameters, with a fresh BaseDB client for each
 * call. Reads filter by the owning method id and, optionally, by device, type or name, and sort by
 * Sort or CreateTime. Paging goes through BaseDB.GetPage, which returns the page together with the
 * overall match count. Add, Update and DelById each run one command and return SqlSugar's affected
 * row count.
 */
using System;
using System.Collections.Generic;
using HxEnum;
using XCommon.SqlSugar;
using SqlSugar;
using System.Linq;
using DataRWDAL.Base;
using DataEntity.Page;
using DataEntity.Device;

namespace DataRWDAL.Device
{
    public class DeviceConfigMethodParametersDB : BaseDB
    {
        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static Tuple<List<DeviceConfigMethodParametersModel>, int> GetPageData(Pagination pagination, DeviceConfigMethodParametersModel condition)
        {
            using (SqlSugarClient db = BaseDB.GetInstance())
            {
                // Starts from an always-true predicate so conditions can be ANDed on. The method
                // id filter is always added; the name filter is added only when ParameterName is
                // non-empty, and then it matches as a substring (SQL LIKE).
                var expression = LinqExtensions.True<DeviceConfigMethodParametersModel>();
                expression = expression.And(it => it.DeviceconfigMethodId.Equals(condition.DeviceconfigMethodId));
                if (!string.IsNullOrEmpty(condition.ParameterName))
                {
                    expression = expression.And(it => it.ParameterName.Contains(condition.ParameterName));
                }
                // Sorted by Sort ascending; Item2 of the returned tuple is the total match count a
                // pager needs.
                return BaseDB.GetPage<DeviceConfigMethodParametersModel>(pagination, expression, u => u.Sort, OrderByType.Asc);
            }
        }
        /// <summary>
        /// 通过id获取
        /// </summary>
        /// <param name="methodParameterId"></param>
        /// <returns></returns>
        public static DeviceConfigMethodParametersModel GetInfodById(string methodParameterId)
        {
            using (SqlSugarClient db = BaseDB.GetInstance())
            {
                // Single looks up by Id and yields null when no row matches.
                var info = db.Queryable<DeviceConfigMethodParametersModel>().Single(it => it.Id.Equals(methodParameterId));
                return info;
            }
        }
        /// <summary>
        /// 通过得到通讯参数信息
        /// </summary>
        /// <param name="deviceconfigId">设备ID</param>
        /// <param name="deviceconfigMethodId">配置通讯参数ID</param>
        /// <param name="type">参数类型 1输入 2输出 3保持</param>
        /// <returns></returns>
        public static List<DeviceConfigMethodParametersModel> GetInfo(string deviceconfigId, string deviceconfigMethodId,
            int type, string parameterName)
        {
            using (SqlSugarClient db = BaseDB.GetInstance())
            {
                // All four conditions must hold. ParameterName is compared for exact equality
                // rather than as a substring, and results run oldest first by CreateTime.
                var list = db.Queryable<DeviceConfigMethodParametersModel>().Where(it => it.DeviceconfigId.Equals(deviceconfigId) &&
                it.DeviceconfigMethodId.Equals(deviceconfigMethodId) &&
                it.Type == type &&
                it.ParameterName.Equals(parameterName)).OrderBy(t => t.CreateTime, OrderByType.Asc).ToList();
                return list;
            }
        }

        /// <summary>
        /// 通过通讯参数ID查询参数列表
        /// </summary>
        /// <param name="deviceconfigMethodId">配置通讯参数ID</param>
        /// <returns></returns>
        public static List<DeviceConfigMethodParametersModel> GetInfoByDeviceconfigMethodId(string deviceconfigMethodId)
        {
            using (SqlSugarClient db = BaseDB.GetInstance())
            {
                var list = db.Queryable<DeviceConfigMethodParametersModel>().Where(it => it.DeviceconfigMethodId.Equals(deviceconfigMethodId))
                    .OrderBy(t => t.CreateTime, OrderByType.Asc).ToList();
                return list;
            }
        }
        /// <summary>
        /// 通过通讯参数ID查询参数列表
        /// </summary>
        /// <param name="deviceconfigMethodId">配置通讯参数ID</param>
        /// <returns></returns>
        public static List<DeviceConfigMethodParametersModel> GetInfoByDeviceconfigMethodId(string deviceconfigMethodId, ParameterTypeEnum parameterType)
        {
            using (SqlSugarClient db = BaseDB.GetInstance())
            {
                // Like the overload above, but limited to one parameter kind.
                // EnumManagement.GetEnumValue turns the enum into the value compared against the
                // stored Type.
                var list = db.Queryable<DeviceConfigMethodParametersModel>().Where(it => it.DeviceconfigMethodId.Equals(deviceconfigMethodId) && it.Type == EnumManagement.GetEnumValue(parameterType))
                    .OrderBy(t => t.CreateTime, OrderByType.Asc).ToList();
                return list;
            }
        }
        /// <summary>
        /// 通讯参数新增
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int Add(DeviceConfigMethodParametersModel model)
        {
            using (SqlSugarClient db = BaseDB.GetInstance())
            {
                // Returns the number of rows inserted.
                return db.Insertable(model).ExecuteCommand();
            }
        }
        /// <summary>
        /// 通讯参数修改
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int Update(DeviceConfigMethodParametersModel model)
        {
            using (SqlSugarClient db = BaseDB.GetInstance())
            {
                // Updateable with an entity updates the row matched by the model's primary key,
                // writing its column values. The count returned is 0 when no row has that key.
                return db.Updateable(model).ExecuteCommand();
            }
        }
        /// <summary>
        /// 通过主键删除
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int DelById(DeviceConfigMethodParametersModel model)
        {
            using (SqlSugarClient db = BaseDB.GetInstance())
            {
                // Deletes by the primary key of the passed model, so only its key has to be set;
                // returns the number of rows removed.
                return db.Deleteable(model).ExecuteCommand();
            }
        }
        /// <summary>
        /// 得到全部列表
        /// </summary>
        /// <returns></returns>
        public static List<DeviceConfigMethodParametersModel> GetDeviceConfigMethodParametersList()
        {
            // Unfiltered: every parameter row of every method is loaded into memory.
            using (SqlSugarClient db = BaseDB.GetInstance())
            {
                //默认按照Id 正序排
                var list = db.Queryable<DeviceConfigMethodParametersModel>().OrderBy(it => it.Id, OrderByType.Asc).ToList();
                return list;
            }
        }


    }
}
