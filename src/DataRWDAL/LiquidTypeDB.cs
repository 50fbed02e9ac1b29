/*
 * Reads and inserts LiquidType rows through SqlSugar, with each method opening and disposing its
 * own client from GetInstance.
 */
using DataRWDAL.Base;
using SqlSugar;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using LandaRa.XDAL;

namespace DataRWDAL
{
    public class LiquidTypeDB : BaseDB
    {
        /// <param name="lType">0只有详细，1相当于只添加，2相当于所有显示</param>
        public static ObservableCollection<LandaRa.XDAL.LiquidType> GetLiquidTypeFromdb(int lType)
        {
            using (SqlSugarClient db = GetInstance())
            {
                // An lType of 0 or 1 keeps active rows whose is_default_type equals it, and 2
                // keeps every active row. Any other value returns null rather than an empty
                // collection. Results come oldest timestamp first.
                if (lType == 1|| lType==0)
                {
                    return new ObservableCollection<LandaRa.XDAL.LiquidType>(db.Queryable<LandaRa.XDAL.LiquidType>().Where(it =>it.is_default_type.Equals(lType )&&it.liquid_type_status.Equals(1)).OrderBy(it => it.timestamp, OrderByType.Asc).ToList());
                }
                else if (lType == 2)
                {
                    return new ObservableCollection<LandaRa.XDAL.LiquidType>(db.Queryable<LandaRa.XDAL.LiquidType>().Where(it =>  it.liquid_type_status.Equals(1)).OrderBy(it => it.timestamp, OrderByType.Asc).ToList());
                }
                else
                {
                    return null;
                }
          
            }
        }

        /// <summary>
        /// 插入
        /// </summary>
        public static int AddLiquidTypeIntodb(LandaRa.XDAL.LiquidType liquidType)
        {
            using (SqlSugarClient db = GetInstance())
            {
                int success = 0;
                // The insert runs in a transaction. Any exception is rolled back and swallowed,
                // and 0 is returned.
                db.BeginTran();
                try
                {
                    success = db.Insertable(liquidType).ExecuteCommand();
                    db.CommitTran();
                }
                catch (Exception)
                {
                    db.RollbackTran();
                    success = 0;
                }
                return success;
            }
        }
    }
}
