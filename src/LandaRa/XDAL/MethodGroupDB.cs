/*
 * Loads every MethodGroup row ordered by method_group_id into an ObservableCollection, using one
 * short-lived SqlSugar client for the single query.
 */
using DataRWDAL.Base;
using SqlSugar;
using System.Collections.ObjectModel;

namespace LandaRa.XDAL
{
    public class MethodGroupDB : BaseDB
    {
        #region 公共数据

        /// <summary>
        /// 从数据库查询数据
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<MethodGroup> GetMethodGroupFromdb()
        {
            using (SqlSugarClient _db = BaseDB.GetInstance())
            {
                // No filter is applied, so an empty table gives an empty collection.
                return new ObservableCollection<MethodGroup>(_db.Queryable<MethodGroup>().OrderBy(it => it.method_group_id).ToList());
            }
        }

        #endregion 公共数据
    }
}
