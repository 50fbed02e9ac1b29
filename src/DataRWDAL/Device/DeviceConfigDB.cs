/*
 * Reads and writes DeviceConfigModel rows through static methods that each take a database
 * instance from GetInstance inside a using block and dispose it before returning, so the class
 * keeps no state between calls. GetPageData builds a predicate and hands it to the inherited
 * GetPage. The single-row and list queries go straight to Queryable. Add, Update and DelById pass
 * the whole model to the matching SqlSugar command and return its result.
 */
using DataEntity.Device;
using DataEntity.Page;
using DataRWDAL.Base;
using HxEnum;
using System;
using System.Collections.Generic;
using System.Linq;
using XCommon.SqlSugar;

namespace DataRWDAL.Device
{
    public class DeviceConfigDB : BaseDB
    {
        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static Tuple<List<DeviceConfigModel>, int> GetPageData(Pagination pagination, DeviceConfigModel condition)
        {
            using (var db = GetInstance())
            {
                //执行方法
                var expression = LinqExtensions.True<DeviceConfigModel>();
                // The name filter is added only for a non-empty Name; a null or empty name leaves
                // the starting predicate unchanged, so every row is paged.
                if (!string.IsNullOrEmpty(condition.Name))
                {
                    // Contains gives a substring match, e.g. Name "pump" matches a row named "main
                    // pump 2".
                    expression = expression.And(it => it.Name.Contains(condition.Name));
                }
                // Pages are ordered by CreateTime descending, newest first.
                return GetPage(pagination, expression, u => u.CreateTime, SqlSugar.OrderByType.Desc);
            }
        }

        /// <summary>
        /// 根据ID获取设备信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DeviceConfigModel GetInfodById(string id)
        {
            using (var db = GetInstance())
            {
                // Single is used, so the lookup expects at most one row with this Id.
                return db.Queryable<DeviceConfigModel>().Single(it => it.Id.Equals(id));
            }
        }

        /// <summary>
        /// 添加一条信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>

        public static int Add(DeviceConfigModel model)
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
        public static int Update(DeviceConfigModel model)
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
        public static int DelById(DeviceConfigModel model)
        {
            using (var db = GetInstance())
            {
                return db.Deleteable(model).ExecuteCommand();
            }
        }

        /// <summary>
        /// 根据ID获取设备列表信息
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public static List<DeviceConfigModel> GetDeviceConfigListByProjectId(string projectId)
        {
            using (var db = GetInstance())
            {
                // Returns only the project's rows that are both visible and enabled, newest
                // CreateTime first; EnumManagement.GetEnumValue turns each enum member into the
                // value compared against the stored column.
                return db.Queryable<DeviceConfigModel>().Where(it => it.ProjectId.Equals(projectId) && it.ViewType == EnumManagement.GetEnumValue(ViewTypeEnum.Visible) && it.DisableState == EnumManagement.GetEnumValue(DisableStateEnum.Enable)).OrderBy(it => it.CreateTime, SqlSugar.OrderByType.Desc).ToList();
            }
        }
    }
}
