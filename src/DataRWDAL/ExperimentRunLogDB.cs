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
                // The log goes to its own table, mapped from ExperimentRunLog.
                return db.Insertable(experimentRunLog).ExecuteCommand();
            }
        }
    }
}
