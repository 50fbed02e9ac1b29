using DataEntity;
using DataRWDAL.Base;
using SqlSugar;
using System.Linq.Expressions;
using XCommon.SqlSugar;

namespace DataRWDAL
{
    public class ExperimentRunLogDB: BaseDB
    {
        /// <summary>
        /// 添加日志数据
        /// </summary>
        /// <param name="experimentRunLog"></param>
        /// <returns></returns>
        public static int AddExperimentRunLogIntodb(ExperimentRunLog experimentRunLog)
        {
            using (var db = GetInstance())
            {
                // The log object is inserted through the ExperimentModel type argument, so the
                // table and column mapping come from ExperimentModel rather than ExperimentRunLog.
                return db.Insertable<ExperimentModel>((object)experimentRunLog).ExecuteCommand();
            }
        }
    }
}
