/*
 * Lists the SoftwareInformationDevice rows for one software id ordered by id and saves an edited
 * row back; each method opens and disposes its own SqlSugar client.
 */
using DataRWDAL.Base;
using SqlSugar;
using System.Collections.Generic;

namespace LandaRa.XDAL
{
    public class SoftwareInnerDeviceDB : BaseDB
    {
        #region 公共数据

        /// <summary>
        /// 从数据库查询数据
        /// </summary>
        /// <returns></returns>
        public static List<SoftwareInformationDevice> GetSoftDeviceData(string softwareinformationid)
        {
            using (SqlSugarClient _db = BaseDB.GetInstance())
            {
                // Ordering by id keeps the device list in a stable order between calls; an unknown
                // id gives an empty list.
                return _db.Queryable<SoftwareInformationDevice>().Where(it => it.software_information_id.Equals(softwareinformationid)).OrderBy(it => it.id).ToList();
            }
        }

        /// <summary>
        /// 修改软件开关状态
        /// </summary>
        /// <param name="model">实体类</param>
        /// <returns></returns>
        public static int Update(SoftwareInformationDevice model)
        {
            using (SqlSugarClient _db = BaseDB.GetInstance())
            {
                // Returns the affected row count, so 0 means no row with the entity's key was
                // updated.
                return _db.Updateable(model).ExecuteCommand();
            }
        }
        #endregion 公共数据
    }
}
