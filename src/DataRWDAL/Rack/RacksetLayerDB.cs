/*
 * Manages RacksetLayerModel rows, the rack and layer entries that belong to a software record.
 * Paging uses the inherited GetPage and single rows are read by id. Whole sets are handled per
 * software id: AddList inserts many rows in one call, DelBySoftwareInformationId removes all rows
 * of a software record, and GetList reads them back sorted. Each method takes its own instance
 * from GetInstance and disposes it before returning.
 */
using DataEntity.Page;
using DataEntity.Rack;
using DataRWDAL.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using XCommon.SqlSugar;

namespace DataRWDAL.Rack
{
    public class RacksetLayerDB : BaseDB
    {
        public static Tuple<List<RacksetLayerModel>, int> GetPageData(Pagination pagination, RacksetLayerModel condition)
        {
            using (var db = GetInstance())
            {
                //执行方法
                var expression = LinqExtensions.True<RacksetLayerModel>();
                // The starting predicate is passed as is, so all rows are paged, newest
                // create_time first.
                return GetPage(pagination, expression, u => u.create_time, SqlSugar.OrderByType.Desc);
            }
        }

        /// <summary>
        /// 根据ID获取信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static RacksetLayerModel GetInfodById(string id)
        {
            using (var db = GetInstance())
            {
                // Single is used, so at most one row is expected for this id.
                return db.Queryable<RacksetLayerModel>().Single(it => it.id.Equals(id));
            }
        }

        /// <summary>
        /// 批量添加数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int AddList(List<RacksetLayerModel> model)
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
        public static int Update(RacksetLayerModel model)
        {
            using (var db = GetInstance())
            {
                return db.Updateable(model).ExecuteCommand();
            }
        }

        /// <summary>
        /// 根据软件ID删除表格
        /// </summary>
        /// <param name="softwareInformationId"></param>
        /// <returns></returns>
        public static int DelBySoftwareInformationId(string softwareInformationId)
        {
            using (var db = GetInstance())
            {
                // Removes every layer row of the software record in one delete, whatever its rack
                // or layer.
                return db.Deleteable<RacksetLayerModel>(it => it.software_information_id.Equals(softwareInformationId)).ExecuteCommand();
            }
        }

        /// <summary>
        /// 根据软件ID获取料架配置列表
        /// </summary>
        /// <param name="softwareInformationId"></param>
        /// <returns></returns>
        public static List<RacksetLayerModel> GetList(string softwareInformationId)
        {
            using (var db = GetInstance())
            {
                // Raw-text sort by rack_num, then by rack_layer within each rack, e.g. (1,1),
                // (1,2), (2,1); it relies on those column names existing in the table.
                return db.Queryable<RacksetLayerModel>().Where(it => it.software_information_id.Equals(softwareInformationId)).OrderBy("rack_num Asc, rack_layer Asc").ToList();
            }
        }
    }
}
