/*
 * Loads every LiquidRange row, with no status filter or ordering, into an ObservableCollection,
 * disposing the GetInstance client before returning.
 */
using DataRWDAL.Base;
using SqlSugar;
using System.Collections.ObjectModel;
using System.Linq;
using LandaRa.XDAL;

namespace DataRWDAL
{
    public class LiquidRangeDB : BaseDB
    {
        /// <summary>
        /// 得到液面类型--基准
        /// </summary>
        public static ObservableCollection<LandaRa.XDAL.LiquidRange> GetLiquidRangeFromdb()
        {
            using (SqlSugarClient db = GetInstance())
            {
                return new ObservableCollection<LandaRa.XDAL.LiquidRange>(db.Queryable<LandaRa.XDAL.LiquidRange>().ToList());
            }

        }
    }
}
