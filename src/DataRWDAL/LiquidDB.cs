/*
 * Reads and writes liquids, whose liquid_status is 1 for an active liquid and 0 for a deleted one.
 * The lookup and the name check only consider active liquids. The two existence checks return
 * their match count as a string rather than a bool, so "0" means no clash.
 */
using DataRWDAL.Base;
using SqlSugar;
using System;
using System.Linq;
using System.Linq.Expressions;
using XCommon.SqlSugar;
using LandaRa.XDAL;

namespace DataRWDAL
{
    public class LiquidDB: BaseDB
    {
        /// <summary>
        /// 获取液体
        /// </summary>
        /// <param name="liquidid"></param>
        /// <returns></returns>
        public static Liquid GetALiquidFromdb(string liquidid)
        {
            using (var db = GetInstance())
            {
                // Only an active liquid with this id is returned, so a liquid deleted through
                // DeleteLiquidIntodb is not found.
                return db.Queryable<Liquid>().Where(it => it.liquid_id.Equals(liquidid)&&it.liquid_status.Equals(1)).First();
            }
        }
        /// <summary>
        /// 添加液体数据
        /// </summary>
        /// <param name="liquid"></param>
        /// <returns></returns>
        public static int AddLiquidIntodb(Liquid liquid)
        {
            using (var db = GetInstance())
            {
                return db.Insertable(liquid).ExecuteCommand();
            }
        }
        /// <summary>
        /// 编辑液体数据表
        /// </summary>
        /// <param name="liquid"></param>
        /// <returns></returns>
        public static int UpdateLiquidIntodb(Liquid liquid)
        {
            using (var db = GetInstance())
            {
                return db.Updateable(liquid).ExecuteCommand();
            }
        }
        /// <summary>
        /// 判断是否存在同一个液体类型的量程下有相同的液体名称
        /// </summary>
        /// <param name="liquidTypeRSRange"></param>
        /// <param name="liquidName"></param>
        /// <returns></returns>
        public static string IsExistSameNameLiquidTypeRSRangeIntodb(LiquidTypeRSRange liquidTypeRSRange,string liquidName)
        {
            var re = "-1";
            using (var db = GetInstance())
            {
                // Every filter sits in the join condition, so only active Liquid rows with the
                // given name that are linked to this type, range and arm are counted; for example,
                // two such links give "2". A null liquidName is sent as an empty string.
                var queryable = db.Queryable("LiquidTypeRSRange", "t")
                    .AddJoinInfo("Liquid", "l", "t.liquid_id=l.liquid_id and t.liquid_type_id=@liquidTypeId and t.liquid_range_id=@liquidRangeId and t.device_arm_id=@deviceArmId and l.liquid_name=@liquidName and l.liquid_status=1", JoinType.Inner)
                    .AddParameters(new { liquidTypeId = liquidTypeRSRange.liquid_type_id, liquidRangeId = liquidTypeRSRange.liquid_range_id, deviceArmId = liquidTypeRSRange.device_arm_id, liquidName = liquidName ?? string.Empty })
                    .Select("l.*");
                re =queryable.ToList().Count.ToString();
            }
            return re;
        }
        /// <summary>
        /// 判断液体类型是否已经存在
        /// </summary>
        /// <param name="liquidType"></param>
        /// <returns></returns>
        public static string IsExistLiquidTypeIntodb(string liquidType)
        {
            var re = "-1";
            using (var db = GetInstance())
            {
                // The name comparison is exact and no status filter is applied, so a type name
                // already stored returns a count of at least "1".
                var result = db.Queryable<LiquidType>().Where(it => it.liquid_type_name.Equals(liquidType)).ToList();
                re= result.Count.ToString(); 
            }
            return re;
        }
        /// <summary>
        /// 删除液体数据
        /// </summary>
        /// <param name="liquid"></param>
        /// <returns></returns>
        public static int DeleteLiquidIntodb(Liquid liquid)
        {
            using (var db = GetInstance())
            {
                // Soft delete: the caller's own object gets status 0 and then all its columns are
                // written back. The row stays but drops out of the active-only queries above.
                liquid.liquid_status = 0;
                return db.Updateable(liquid).ExecuteCommand();
            }
        }
    }
}
