/*
 * Reads and writes the bacteria records picked during an experiment run. GetInfodById loads one
 * record and fills in a display name for its identification result. GetPageData turns the filled
 * fields of a condition model into a filter and passes it to the base class paging helper. Add
 * inserts a record after publishing it to Shared.ExpChoiceBactera.
 */
using DataEntity;
using DataEntity.Page;
using DataEntity.Share;
using DataRWDAL.Base;
using HxEnum;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using XCommon;
using XCommon.SqlSugar;
using LandaRa.XDAL;

namespace DataRWDAL
{
    public class ExperimentRunChoiceBacteraDB: BaseDB
    {
        /// <summary>
        /// 根据菌Id获取详情
        /// </summary>
        /// <param name="runChoiceBacteraId"></param>
        /// <returns></returns>
        public static ExperimentRunChoiceBacteraModel GetInfodById(string runChoiceBacteraId)
        {
            using (var db = GetInstance())
            {
               // Single returns null when no row matches, so an unknown id returns null.
               var model= db.Queryable<ExperimentRunChoiceBacteraModel>().Single(it => it.RunChoiceBacteraId.Equals(runChoiceBacteraId));
                if (model != null)
                {
                    // IdentificationName is not read from the row; it is derived here from the
                    // stored Identification code through its IdentificationEnum description, and
                    // only when a row was found.
                    model.IdentificationName =EnumManagement.GetEnumDescription(EnumManagement.GetField<IdentificationEnum>(model.Identification));
                }
                return model;
            }
        }
        /// <summary>
        /// 获取分页
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static Tuple<List<ExperimentRunChoiceBacteraModel>, int> GetPageData(Pagination pagination, ExperimentRunChoiceBacteraModel condition)
        {
            using (var db = GetInstance())
            {
                // The filter starts as an always-true expression and each supplied criterion is
                // ANDed onto it, so an empty condition matches every record.
                var expression = LinqExtensions.True<ExperimentRunChoiceBacteraModel>();
                // DateTime.MinValue marks an unset time. Both bounds are inclusive, so StartTime
                // and EndTime can each be given alone.
                if (condition.StartTime != DateTime.MinValue)
                {
                    expression = expression.And(it => it.TakePhotoTime>= condition.StartTime);
                }
                if (condition.EndTime != DateTime.MinValue)
                {
                    expression = expression.And(it => it.TakePhotoTime <= condition.EndTime);
                }
                if (!string.IsNullOrEmpty(condition.SourceBarcode))
                {
                    // Contains gives a substring match; for example, "A12" matches barcode
                    // "XA123".
                    expression = expression.And(it => it.SourceBarcode.Contains(condition.SourceBarcode));
                }
                // -1 means no identification filter; any other value must match exactly.
                if (condition.Identification!=-1)
                {
                    expression = expression.And(it => it.Identification== condition.Identification);
                }
                if (!string.IsNullOrEmpty(condition.ExperimentId))
                {
                    expression = expression.And(it => it.ExperimentId.Contains(condition.ExperimentId));
                }
                // 不分组分页
                return GetPage<ExperimentRunChoiceBacteraModel>(pagination, expression, u => u.TakePhotoTime, OrderByType.Desc);
            }
        }
        /// <summary>
        /// 添加菌数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int Add(ExperimentRunChoiceBacteraModel model)
        {
            using (var db = GetInstance())
            {
                //日志：保存的数据记录
                Shared.ExpChoiceBactera = model;
                // Shared.ExpChoiceBactera is set before this insert runs, so it holds the model
                // even if ExecuteCommand throws.
                return db.Insertable(model).ExecuteCommand();
            }
        }
    }
}
