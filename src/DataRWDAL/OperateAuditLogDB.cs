/*
 * Writes and reads operate audit log rows through SqlSugar, with each method using its own client
 * from GetInstance. Lists can be filtered by a substring of the operate type and by a substring of
 * the creation time as text. Lists are returned newest first.
 */
using DataRWDAL.Base;
using Newtonsoft.Json;
using SqlSugar;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using LandaRa.XDAL;


namespace DataRWDAL
{
    public class OperateAuditLogDB : BaseDB
    {
        /// <summary>
        /// 插入
        /// </summary>
        public static int AddOperateAuditLogIntodb(LandaRa.XDAL.OperateAuditLog operateAuditLog)
        {
            using (SqlSugarClient db = GetInstance())
            {
                int success = 0;
                // The insert is wrapped in a transaction. Any exception is rolled back and becomes
                // a return value of 0, so the caller cannot tell a failure from an insert that
                // affected no rows.
                db.BeginTran();
                try
                {
                    success = db.Insertable(operateAuditLog).ExecuteCommand();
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

        /// <summary>
        /// 得到操作审计日志列表
        /// </summary>
        public static ObservableCollection<LandaRa.XDAL.OperateAuditLog> GetExperimentCollectionFromdb(string strOperateType, string strCreateName)
        {
            using (SqlSugarClient db = GetInstance())
            {
                // An empty string turns a filter off, which gives four combinations. Both
                // arguments must be non-null, because Equals is called on each. For example, ("",
                // "") lists every log, and ("X", "") lists those whose OperateType contains X.
                if (!strOperateType.Equals("") && strCreateName.Equals(""))
                {
                    return new ObservableCollection<LandaRa.XDAL.OperateAuditLog>(db.Queryable<LandaRa.XDAL.OperateAuditLog>().Where(it => it.OperateType.Contains(strOperateType)).OrderBy(it => it.CreateTime, OrderByType.Desc).ToList());
                }
                else if (strOperateType.Equals("") && !strCreateName.Equals(""))
                {
                    // The second argument is matched as a substring of CreateTime converted to
                    // text.
                    return new ObservableCollection<LandaRa.XDAL.OperateAuditLog>(db.Queryable<LandaRa.XDAL.OperateAuditLog>().Where(it => it.CreateTime.ToString().Contains(strCreateName)).OrderBy(it => it.CreateTime, OrderByType.Desc).ToList());
                }
                else if (!strOperateType.Equals("") && !strCreateName.Equals(""))
                {
                    return new ObservableCollection<LandaRa.XDAL.OperateAuditLog>(db.Queryable<LandaRa.XDAL.OperateAuditLog>().Where(it => it.OperateType.Contains(strOperateType) && it.CreateTime.ToString().Contains(strCreateName)).OrderBy(it => it.CreateTime, OrderByType.Desc).ToList());
                }
                else if (strOperateType.Equals("") && strCreateName.Equals(""))
                {
                    return new ObservableCollection<LandaRa.XDAL.OperateAuditLog>(db.Queryable<LandaRa.XDAL.OperateAuditLog>().OrderBy(it => it.CreateTime, OrderByType.Desc).ToList());
                }
                else
                {
                    return null;
                }

            }
        }

        /// <summary>
        /// 得到单条操作审计日志
        /// </summary>
        public static LandaRa.XDAL.OperateAuditLog GetAOperateAuditLogFromdb(string strOpereateId)
        {
            using (SqlSugarClient db = GetInstance())
            {


                // Looks up a single log by Id, with no other filter, and returns null when no log
                // has that id.
                return db.Queryable<LandaRa.XDAL.OperateAuditLog>().Single(it => it.Id.Equals(strOpereateId));


            }
        }


    }
}
