/*
 * Stores the numbered steps of a picked bacteria record, keyed by RunChoiceBacteraId, with
 * StepIndex giving their order. Add and Update write single rows and return the affected row count
 * from ExecuteCommand. GetMaxStepIndexByRunChoiceBacteraId yields the highest step recorded for a
 * bacteria id. The two GetList overloads return its steps in ascending StepIndex order, one of
 * them narrowed to a single experiment, and GetInfodById fetches one step by bacteria id and step
 * number.
 */
using DataEntity;
using DataRWDAL.Base;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using XCommon.SqlSugar;

namespace DataRWDAL
{
    public class ExperimentRunDetailDB: BaseDB
    {
        /// <summary>
        /// 添加细节
        /// </summary>
        /// <param name="model"></param>
        public static int Add(ExperimentRunDetailModel model)
        {
            using (var db = GetInstance())
            {
                return db.Insertable(model).ExecuteCommand();
            }
        }
        /// <summary>
        /// 更新实验记录
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int Update(ExperimentRunDetailModel model)
        {
            using (var db = GetInstance())
            {
                return db.Updateable(model).ExecuteCommand();
            }
        }
        /// <summary>
        /// 通过菌id获取最大步骤
        /// </summary>
        /// <param name="runChoiceBacteraId"></param>
        /// <returns></returns>
        public static int GetMaxStepIndexByRunChoiceBacteraId(string runChoiceBacteraId)
        {
            using (var db = GetInstance())
            {
                // Only StepIndex is aggregated, in the database. With steps 1, 2 and 5 stored for
                // the id, the result is 5, not the count of 3.
                return db.Queryable<ExperimentRunDetailModel>().Where(it => it.RunChoiceBacteraId.Equals(runChoiceBacteraId)).Max(it => it.StepIndex);


            }
        }
       /// <summary>
       /// 获取列表
       /// </summary>
       /// <param name="experimentId"></param>
       /// <param name="runChoiceBacteraId"></param>
       /// <returns></returns>
        public static List<ExperimentRunDetailModel> GetList(string experimentId, string runChoiceBacteraId)
        {
            using (var db = GetInstance())
            {
                 // Both keys must match, so the same bacteria id stored under another experiment
                 // id yields an empty list.
                 return  db.Queryable<ExperimentRunDetailModel>().Where(it => it.ExperimentId.Equals(experimentId) && it.RunChoiceBacteraId == runChoiceBacteraId).OrderBy(it => it.StepIndex, OrderByType.Asc).ToList();
            }
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="runChoiceBacteraId"></param>
        /// <returns></returns>
        public static List<ExperimentRunDetailModel> GetList(string runChoiceBacteraId)
        {
            using (var db = GetInstance())
            {
                // Unlike the overload above, this returns together all steps that share this
                // bacteria id, whatever their experiment id.
                return db.Queryable<ExperimentRunDetailModel>().Where(it =>  it.RunChoiceBacteraId == runChoiceBacteraId).OrderBy(it => it.StepIndex, OrderByType.Asc).ToList();
            }
        }
        /// <summary>
        /// 获取详情
        /// </summary>
        /// <param name="runChoiceBacteraId"></param>
        /// <param name="stepIndex">步骤</param>
        /// <returns></returns>
        public static ExperimentRunDetailModel GetInfodById(string runChoiceBacteraId, int stepIndex)
        {
            using (var db = GetInstance())
            {
                // Single expects at most one row for each pair of bacteria id and step number.
                return db.Queryable<ExperimentRunDetailModel>().Single(it => it.RunChoiceBacteraId.Equals(runChoiceBacteraId) && it.StepIndex == stepIndex);
               
            }
        }
    }
}
