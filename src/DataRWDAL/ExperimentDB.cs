/*
 * Writes experiment records. Add inserts a new ExperimentModel row and Update writes an existing
 * one back, each through its own database instance that is disposed when the call ends.
 */
using DataEntity;
using DataRWDAL.Base;
using SqlSugar;
using System.Linq.Expressions;
using XCommon.SqlSugar;
using LandaRa.XDAL;

namespace DataRWDAL
{
    public class ExperimentDB: BaseDB
    {
        /// <summary>
        /// 添加实验记录
        /// </summary>
        /// <param name="model"></param>
        public static int Add(ExperimentModel model)
        {
            using (var db = GetInstance())
            {
                // Returns the affected row count from ExecuteCommand, so 1 means the row was
                // inserted.
                return db.Insertable(model).ExecuteCommand();
            }
        }
        /// <summary>
        /// 更新实验记录
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int Update(ExperimentModel model)
        {
            using (var db = GetInstance())
            {
                return db.Updateable(model).ExecuteCommand();
            }
        }
    }
}
