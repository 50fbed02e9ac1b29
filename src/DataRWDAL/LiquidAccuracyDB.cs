/*
 * Stores liquid accuracy rows, each pairing a liquid_target_volume with a liquid_Real_volume for
 * one liquid range, device arm and liquid type. The first GetLiquidAccuracyFromdb overload lists
 * all rows for one such combination. The second finds the nearest stored target volumes at or
 * below and at or above a requested volume and returns the averaged real volume at each.
 * AddLiquidAccuracyIntodb assigns the next numeric id before it inserts.
 */
using DataRWDAL.Base;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using XCommon.SqlSugar;
using LandaRa.XDAL;

namespace DataRWDAL
{
    public class LiquidAccuracyDB:BaseDB
    {
        /// <summary>
        /// 获取精度数据
        /// </summary>
        /// <param name="liquidRangeId"></param>
        /// <param name="deviceArmId"></param>
        /// <param name="liquidTypeId"></param>
        /// <returns></returns>
        public static ObservableCollection<LiquidAccuracy> GetLiquidAccuracyFromdb(int liquidRangeId, int deviceArmId, string liquidTypeId)
        {
            using (var db = GetInstance())
            {
                return new ObservableCollection<LiquidAccuracy>(db.Queryable<LiquidAccuracy>().Where(it => it.liquid_range_id.Equals((double)liquidRangeId) && it.device_arm_id.Equals((double)deviceArmId) && it.liquidtype_Id.Equals(liquidTypeId) ).OrderBy(it => it.liquidaccuracy_Id, OrderByType.Asc).ToList());
            }
        }
        /// <summary>
        /// 获取精度数据
        /// </summary>
        /// <param name="liquidRangeId"></param>
        /// <param name="deviceArmId"></param>
        /// <param name="targetVolume">目标体积</param>
        /// <param name="liquidTypeId"></param>
        /// <returns></returns>
        public static List<LiquidAccuracy> GetLiquidAccuracyFromdb(int liquidRangeId, int deviceArmId,double targetVolume, string liquidTypeId)
        {
            var lLiquidaccuracy = new List<LiquidAccuracy>();
            using (var db = GetInstance())
            {
                //查询小于等于目标体积最大值，找到离目标体积最近的两个数
                var query1 = db.Queryable<LiquidAccuracy>().Where(it => it.liquid_range_id.Equals((double)liquidRangeId) && it.device_arm_id.Equals((double)deviceArmId) && it.liquidtype_Id.Equals(liquidTypeId) && it.liquid_target_volume <= targetVolume).OrderBy(it => it.liquid_target_volume, OrderByType.Desc).Max(it => it.liquid_target_volume);
                // All rows at that exact target volume are fetched, so that several rows sharing
                // one target are averaged together.
                var lList1 = db.Queryable<LiquidAccuracy>().Where(it => it.liquid_range_id.Equals((double)liquidRangeId) && it.device_arm_id.Equals((double)deviceArmId) && it.liquidtype_Id.Equals(liquidTypeId) && it.liquid_target_volume == query1).OrderBy(it => it.liquid_target_volume, OrderByType.Desc).ToList();

                double sum = 0;
                double averResult = 0;
                foreach (var item in lList1)
                {
                    sum += item.liquid_Real_volume;
                }
                // The real volumes at that target are averaged into one entry; for example, rows
                // 98 and 102 at target 100 give (100, 100). If there are no rows, nothing is added
                // for this side.
                if (lList1.Count > 0)
                {
                    averResult = sum / lList1.Count;
                    var model = new LiquidAccuracy();
                    model.liquid_target_volume = lList1[0].liquid_target_volume;
                    model.liquid_Real_volume = averResult;
                    lLiquidaccuracy.Add(model);
                }

                //查询大于等于目标体积最小值，找到离目标体积最近的两个数
                var query2 = db.Queryable<LiquidAccuracy>().Where(it => it.liquid_range_id.Equals((double)liquidRangeId) && it.device_arm_id.Equals((double)deviceArmId) && it.liquidtype_Id.Equals(liquidTypeId) && it.liquid_target_volume >= targetVolume).OrderBy(it => it.liquid_target_volume, OrderByType.Desc).Min(it => it.liquid_target_volume);
                var lList2 = db.Queryable<LiquidAccuracy>().Where(it => it.liquid_range_id.Equals((double)liquidRangeId) && it.device_arm_id.Equals((double)deviceArmId) && it.liquidtype_Id.Equals(liquidTypeId) && it.liquid_target_volume == query2).OrderBy(it => it.liquid_target_volume, OrderByType.Desc).ToList();
                sum = 0;
                averResult= 0;
                foreach (var item in lList2)
                {
                    sum += item.liquid_Real_volume;
                }
                if (lList2.Count > 0)
                {
                    averResult = sum / lList2.Count;
                    var model = new LiquidAccuracy();
                    model.liquid_target_volume = lList2[0].liquid_target_volume;
                    model.liquid_Real_volume = averResult;
                    lLiquidaccuracy.Add(model);
                }
                
            }
            // Worked case: stored targets are 100 (real 98 and 102) and 200 (real 199), and
            // targetVolume is 150. The result is [(100, 100), (200, 199)], with the lower side
            // first. If targetVolume is exactly 100, both sides pick 100 and the list holds the
            // same pair twice. With data on one side only, the list holds one entry.
            return lLiquidaccuracy; 
        }
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="liquidAccuracy"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int AddLiquidAccuracyIntodb(LiquidAccuracy liquidAccuracy,out string id)
        {
            // The out value starts at "0" and is replaced by the assigned id before the insert.
            id = "0";
            using (var db = GetInstance())
            {
                // The next id is the current maximum plus one; for example, a maximum of "41"
                // gives "42". With no rows (a null or empty maximum), numbering starts at "1".
                var maxResult = db.Queryable<LiquidAccuracy>().Max(it => it.liquidaccuracy_Id);
                if (maxResult==null|| maxResult=="")
                {
                    liquidAccuracy.liquidaccuracy_Id = "1";
                    id = liquidAccuracy.liquidaccuracy_Id;
                }
                else
                {
                    liquidAccuracy.liquidaccuracy_Id = (Convert.ToInt32(maxResult) + 1).ToString();
                    id = liquidAccuracy.liquidaccuracy_Id;
                }
                // The assigned id is already in both liquidAccuracy and id when the insert runs.
                // The return value is the affected row count.
                return db.Insertable(liquidAccuracy).ExecuteCommand();
            }
        }
        /// <summary>
        /// 编辑数据
        /// </summary>
        /// <param name="liquidAccuracy"></param>
        /// <returns></returns>
        public static int UpdateLiquidAccuracyIntodb(LiquidAccuracy liquidAccuracy)
        {
            using (var db = GetInstance())
            {
                return db.Updateable(liquidAccuracy).ExecuteCommand();
            }
        }
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="liquidAccuracy"></param>
        /// <returns></returns>
        public static int DeleteLiquidAccuracyIntodb(LiquidAccuracy liquidAccuracy)
        {
            using (var db = GetInstance())
            {
                // Deletes the row outright, unlike the status flag used for labware types and
                // liquids.
                return db.Deleteable(liquidAccuracy).ExecuteCommand();
            }
        }
    }
}
