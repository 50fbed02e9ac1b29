/*
 * Stores and resolves error-state records for experiments. AddErrorState inserts a record.
 * Continue first writes a new status and operation type onto one experiment, then marks the oldest
 * error record still in the Processing state as Success. GetInfoListTopNum supplies that oldest
 * record by filtering on Processing and ordering by CreateTime ascending, so each Continue call
 * resolves one record in creation order.
 */
using DataEntity;
using DataRWDAL.Base;
using HxEnum;
using SqlSugar;
using System.Collections.Generic;
using System.Linq;
using XCommon.SqlSugar;

namespace LandaRa.XDAL
{
    /// <summary>
    /// 异常操作状态
    /// </summary>
    public class ErrorStateDB : BaseDB
    {
        /// <summary>
        /// 添加异常状态
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int AddErrorState(ErrorStateModel model)
        {
            using (SqlSugarClient _db = BaseDB.GetInstance())
            {
                return _db.Insertable(model).ExecuteCommand();
            }
        }
        /// <summary>
        /// 继续  恢复实验状态
        /// </summary>
        /// <param name="expId"></param>
        /// <param name="statusEnum"></param>
        public static void Continue(string expId, ExpStatusEnum statusEnum, OperationTypeEnum.NodeOperationTypeEnum expOperationTypeEnum)
        {
            // 更新实验数据
            UpStatus(expId, statusEnum, expOperationTypeEnum);
            // This runs after the experiment update and resolves only the single oldest Processing
            // record, whichever experiment it belongs to.
            UpdateErrorState();
        }
        private static void UpStatus(string id, ExpStatusEnum statusEnum, OperationTypeEnum.NodeOperationTypeEnum expOperationTypeEnum)
        {
            using (SqlSugarClient _db = BaseDB.GetInstance())
            {
                // Single expects at most one experiment with this id; the loaded model is changed
                // in memory and then saved through ExperimentDB.Update.
                ExperimentModel model = _db.Queryable<ExperimentModel>().Single(it => it.Id == id);
                model.Status = EnumManagement.GetEnumValue(statusEnum);
                model.OperationType = EnumManagement.GetEnumValue(expOperationTypeEnum);
                DataRWDAL.ExperimentDB.Update(model);
            }
        }

        /// <summary>
        /// 更新异常缓存表
        /// </summary>
        private static void UpdateErrorState()
        {
            List<ErrorStateModel> list = GetInfoListTopNum(1);
            // GetInfoListTopNum returns null, not an empty list, when no Processing record exists,
            // so the null check is needed before reading an item.
            if (list != null && list.Count > 0)
            {
                ErrorStateModel model = GetInfoListTopNum(1).FirstOrDefault();
                model.OperationState = HxEnum.EnumManagement.GetEnumValue(OperationStateEnum.Success);
                // 修改状态
                Update(model);
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int Update(ErrorStateModel model)
        {
            using (SqlSugarClient _db = BaseDB.GetInstance())
            {
                return _db.Updateable(model).ExecuteCommand();
            }
        }

        /// <summary>
        /// 查询前几条数据
        /// </summary>
        /// <param name="topNum"></param>
        /// <returns></returns>
        public static List<ErrorStateModel> GetInfoListTopNum(int topNum)
        {
            // Only records whose OperationState equals the Processing value are selected; with
            // topNum 1 the earliest by CreateTime is returned.
            int operationStateEnum = HxEnum.EnumManagement.GetEnumValue(OperationStateEnum.Processing);
            var expression = LinqExtensions.True<ErrorStateModel>();
            expression = expression.And(t => t.OperationState == operationStateEnum);
            List<ErrorStateModel> dt = BaseDB.GetList(topNum, expression, b => b.CreateTime, OrderByType.Asc);
            if (dt != null && dt.Count > 0)
            {
                return dt.ToList();
            }
            // Callers must treat null as the no-match case.
            return null;
        }
    }

}
