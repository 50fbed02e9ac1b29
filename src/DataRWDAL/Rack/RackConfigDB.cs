/*
 * Keeps at most one RackConfigModel per software record: GetInfo looks it up by
 * software_information_id, and Add and Update pass the whole model to SqlSugar. Each call uses an
 * instance from GetInstance that is disposed before returning.
 */
using DataEntity.Rack;
using DataRWDAL.Base;
using System.Linq;

namespace DataRWDAL.Rack
{
    public class RackConfigDB : BaseDB
    {
        /// <summary>
        /// 根据软件ID获取信息
        /// </summary>
        /// <param name="softwareInformationId"></param>
        /// <returns></returns>
        public static RackConfigModel GetInfo(string softwareInformationId)
        {
            using (var db = GetInstance())
            {
                // Single is used, so at most one rack configuration is expected for a software id.
                return db.Queryable<RackConfigModel>().Single(it => it.software_information_id.Equals(softwareInformationId));
            }
        }

        /// <summary>
        /// 添加一条信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int Add(RackConfigModel model)
        {
            using (var db = GetInstance())
            {
                return db.Insertable(model).ExecuteCommand();
            }
        }

        /// <summary>
        /// 根据ID更新信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int Update(RackConfigModel model)
        {
            using (var db = GetInstance())
            {
                // Returns the value of ExecuteCommand, the number of affected rows.
                return db.Updateable(model).ExecuteCommand();
            }
        }
    }
}
