/*
 * Fetches the one software record whose is_available equals the given value and saves an edited
 * software record back, each through its own short-lived SqlSugar client.
 */
using DataRWDAL.Base;
using SqlSugar;

namespace LandaRa.XDAL
{
    public class SoftwareInformationDB : BaseDB
    {
        #region 公共数据

        /// <summary>
        /// 从数据库查询数据
        /// </summary>
        /// <returns></returns>
        public static SoftwareInformation GetSoftwareInformationDataFromdb(int isAvailable)
        {
            using (SqlSugarClient _db = BaseDB.GetInstance())
            {

                // Single returns null when nothing matches and throws when more than one row
                // matches, so exactly one record per is_available value is expected.
                return _db.Queryable<SoftwareInformation>().Single(it => it.is_available == isAvailable);
            }
        }

        /// <summary>
        /// 修改软件开关状态
        /// </summary>
        /// <param name="model">实体类</param>
        /// <returns></returns>
        public static int Update(SoftwareInformation model)
        {
            using (SqlSugarClient _db = BaseDB.GetInstance())
            {
                return _db.Updateable(model).ExecuteCommand();
            }
        }

        #endregion 公共数据
    }
}
