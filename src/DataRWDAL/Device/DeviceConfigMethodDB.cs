/*
 * Stores and queries DeviceConfigMethodModel rows, each tied to a device configuration through
 * DeviceconfigId. Every method opens its own instance from GetInstance and disposes it before
 * returning. Lookups work by Id, by configuration id alone, by configuration id plus exact
 * parameter name, or across the whole table. Paging goes through the inherited GetPage, and writes
 * pass the full model to SqlSugar's insert, update or delete command.
 */
using DataEntity.Device;
using DataEntity.Page;
using DataRWDAL.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using XCommon.SqlSugar;

namespace DataRWDAL.Device
{
    public class DeviceConfigMethodDB : BaseDB
    {
        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static Tuple<List<DeviceConfigMethodModel>, int> GetPageData(Pagination pagination, DeviceConfigMethodModel condition)
        {
            using (var db = GetInstance())
            {
                //执行方法
                var expression = LinqExtensions.True<DeviceConfigMethodModel>();

                // The configuration-id condition is added unconditionally, so paging always stays
                // inside one device configuration, unlike the optional parameter-name filter
                // below.
                expression = expression.And(it => it.DeviceconfigId.Equals(condition.DeviceconfigId));
                if (!string.IsNullOrEmpty(condition.ParameterName))
                {
                    // Substring match on ParameterName, applied only when a non-empty name is
                    // supplied.
                    expression = expression.And(it => it.ParameterName.Contains(condition.ParameterName));
                }


                // No sort field is passed here, unlike DeviceConfigDB.GetPageData, so row order is
                // left to GetPage.
                return GetPage(pagination, expression);
            }
        }

        /// <summary>
        /// 根据ID获取设备参数接口信息
        /// </summary>
        /// <param name="methodId"></param>
        /// <returns></returns>
        public static DeviceConfigMethodModel GetInfodById(string methodId)
        {
            using (var db = GetInstance())
            {
                // Single is used, so at most one method row is expected for this Id.
                return db.Queryable<DeviceConfigMethodModel>().Single(it => it.Id.Equals(methodId));
            }
        }

        /// <summary>
        /// 根据设备配置ID和参数名称获取参数接口列表
        /// </summary>
        /// <param name="deviceconfigId"></param>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        public static List<DeviceConfigMethodModel> GetInfo(string deviceconfigId, string parameterName)
        {
            using (var db = GetInstance())
            {
                // ParameterName is compared with Equals here, an exact match, whereas GetPageData
                // uses Contains; a list is returned, so duplicate names under one configuration
                // all come back.
                return db.Queryable<DeviceConfigMethodModel>().Where(it => it.DeviceconfigId.Equals(deviceconfigId) && it.ParameterName.Equals(parameterName)).ToList();
            }
        }

        /// <summary>
        /// 添加一条信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>

        public static int Add(DeviceConfigMethodModel model)
        {
            using (var db = GetInstance())
            {
                return db.Insertable(model).ExecuteCommand();
            }
        }

        /// <summary>
        /// 根据ID更新信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int Update(DeviceConfigMethodModel model)
        {
            using (var db = GetInstance())
            {
                return db.Updateable(model).ExecuteCommand();
            }
        }

        /// <summary>
        /// 根据ID删除信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int DelById(DeviceConfigMethodModel model)
        {
            using (var db = GetInstance())
            {
                return db.Deleteable(model).ExecuteCommand();
            }
        }

        /// <summary>
        /// 根据设备配置ID获取参数接口列表
        /// </summary>
        /// <param name="deviceconfigId"></param>
        /// <returns></returns>
        public static List<DeviceConfigMethodModel> GetListByDeviceconfigId(string deviceconfigId)
        {
            using (var db = GetInstance())
            {
                // Returns every method of one configuration, with no ordering applied.
                return db.Queryable<DeviceConfigMethodModel>().Where(it => it.DeviceconfigId.Equals(deviceconfigId)).ToList();
            }
        }

        /// <summary>
        /// 获取设备的参数接口列表
        /// </summary>
        /// <returns></returns>
        public static List<DeviceConfigMethodModel> GetDeviceConfigMethodList()
        {
            using (var db = GetInstance())
            {
                // Reads the whole table without a filter, newest CreateTime first.
                return db.Queryable<DeviceConfigMethodModel>().OrderBy(it => it.CreateTime, SqlSugar.OrderByType.Desc).ToList();
            }
        }
    }
}
