/*
 * Reads and writes Labware rows through SqlSugar. Each static method opens its own client from
 * GetInstance and disposes it before returning. Most queries keep only rows whose labware_status
 * is 1. The insert runs in a transaction that turns any exception into a result of 0. Saving a
 * labware also keeps tip settings in step between labware that load tips and the tip labware they
 * point to, reading through GetLabware and GetLabwareBytiploadedtype. Stacked labware is rebuilt
 * from a JSON script: each entry is looked up by id and given its x, y and z values.
 */
using DataRWDAL.Base;
using Newtonsoft.Json.Linq;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LandaRa.XDAL;

namespace DataRWDAL
{
    public class LabwareDB : BaseDB
    {
        /// <summary>
        /// Looks up one labware by exact name. There is no status filter, so inactive records are
        /// found too. Returns null when no row has that name.
        /// </summary>
        public static Labware GetInfodByName(string labwareName)
        {
            using (SqlSugarClient db = GetInstance())
            {
                return db.Queryable<Labware>().Single(it => it.labware_name.Equals(labwareName));
            }
        }

        /// <summary>
        /// 插入
        /// </summary>
        public static int AddLabwareIntodb(LandaRa.XDAL.Labware labware)
        {
            using (SqlSugarClient db = GetInstance())
            {
                int success = 0;
                // The insert runs inside an explicit transaction. Any exception is caught, rolled
                // back and reported as 0, the same value as an insert that affected no rows, so
                // the caller never sees the exception.
                db.BeginTran();
                try
                {
                    success = db.Insertable(labware).ExecuteCommand();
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
        /// 得到所有耗材
        /// </summary>
        /// <param name="isDefaultType">0只有详细，1相当于只添加，2相当于所有显示</param>
        /// <param name="labwareId">耗材ID</param>
        /// <param name="labwaretype">耗材类型</param>
        /// <param name="wellcount">孔数量</param>
        public static ObservableCollection<LandaRa.XDAL.Labware> GetLabware(int isDefaultType, string labwareId = "", string labwaretype = "", int wellcount = 0)
        {
            using (SqlSugarClient db = GetInstance())
            {
                // An id takes precedence over a type; with neither, only the default-type setting
                // filters. An isDefaultType of 2 drops the is_default_type test, while 0 or 1
                // keeps only rows whose is_default_type equals it. For example, GetLabware(1)
                // returns active rows with is_default_type 1, and GetLabware(2, "", "X") returns
                // all active rows of type X.
                if (labwareId == "")
                {
                    if (labwaretype == "")
                    {
                        if (isDefaultType==2)
                        {
                            return new ObservableCollection<LandaRa.XDAL.Labware>(db.Queryable<LandaRa.XDAL.Labware>().Where(it => it.labware_status.Equals(1)).ToList());
                        }
                        else
                        {
                            return new ObservableCollection<LandaRa.XDAL.Labware>(db.Queryable<LandaRa.XDAL.Labware>().Where(it => it.labware_status.Equals(1) && it.is_default_type.Equals(Convert.ToInt32(isDefaultType))).ToList());
                        }
                    }
                    else
                    {
                        // wellcount is read only here. Any nonzero value given together with a
                        // type returns null instead of a collection.
                        if (wellcount == 0)
                        {

                            return new ObservableCollection<LandaRa.XDAL.Labware>(db.Queryable<LandaRa.XDAL.Labware>().Where(it => it.labware_status.Equals(1) && it.labware_type.Equals(labwaretype) && (isDefaultType == 2 || it.is_default_type.Equals(Convert.ToInt32(isDefaultType)))).ToList());
                        }
                        else
                        {
                            return null;
                        }

                    }
                }
                else
                {
                    // The id is matched only among active rows. The type and wellcount arguments
                    // are ignored on this path.
                    return new ObservableCollection<LandaRa.XDAL.Labware>(db.Queryable<LandaRa.XDAL.Labware>().Where(it => it.labware_status.Equals(1) && it.labware_id.Equals(labwareId) && (isDefaultType == 2 || it.is_default_type.Equals(Convert.ToInt32(isDefaultType)))).ToList());
                }
            }
        }


        /// <summary>
        /// 得到TiploadtypeID 为吸头盒或者同心套的耗材
        /// </summary>
        public static ObservableCollection<LandaRa.XDAL.Labware> GetSpecialLabware()
        {
            using (SqlSugarClient db = GetInstance())
            {
                // Because the result is ordered by labware_type_id, rows with "1" come before rows
                // with "5".
                return new ObservableCollection<LandaRa.XDAL.Labware>(db.Queryable<LandaRa.XDAL.Labware>().Where(it => it.labware_status.Equals(1) && (it.labware_type_id.Equals("1") || it.labware_type_id.Equals("5"))).OrderBy(it => it.labware_type_id, OrderByType.Asc).ToList());
            }
        }
        /// <summary>
        /// 更新耗材
        /// </summary>
        public static int UpdateLabwareIntodb(LandaRa.XDAL.Labware labware)
        {
            int success = 0;
            // For type id "3", the well height is derived before saving. For example,
            // labware_height 15 and well_bottom_height 2 give well_height 13.
            if (labware.labware_type_id == "3")
            {
                labware.well_height = labware.labware_height - labware.well_bottom_height;
            }
            using (SqlSugarClient db = GetInstance())
            {
                // The labware is first saved as passed, matched by its primary key. success then
                // holds the count from whichever update ran last, so a later tip-sync update
                // overwrites it.
                success = db.Updateable(labware).ExecuteCommand();
                //同步吸头信息
                if (labware.labware_type_id.Equals("6"))
                {
                    // GetLabware opens a separate client and returns only an active labware, or
                    // null. The tip fields are then copied from that tip labware onto this one,
                    // and the row is saved a second time.
                    LandaRa.XDAL.Labware tipLabware = LabwareDB.GetLabware(labware.tip_loaded_type);
                    if (!string.IsNullOrEmpty(labware.tip_loaded_type) && tipLabware != null)
                    {
                        labware.tip_name = tipLabware.tip_name;
                        labware.tip_volume_max = tipLabware.tip_volume_max;
                        labware.tip_use_volume_max = tipLabware.tip_use_volume_max;
                        labware.tip_air_volume = tipLabware.tip_air_volume;
                        labware.tip_length = tipLabware.tip_length;
                        labware.tip_header_height = tipLabware.tip_header_height;
                        labware.tip_cone_height = tipLabware.tip_cone_height;
                        labware.tip_cone_radius_max = tipLabware.tip_cone_radius_max;
                        labware.tip_cone_radius_min = tipLabware.tip_cone_radius_min;
                        labware.press_tip_power = tipLabware.press_tip_power;
                        labware.press_tip_depth = tipLabware.press_tip_depth;
                        labware.press_tipinto_depth = tipLabware.press_tipinto_depth;
                        labware.quit_tip = tipLabware.quit_tip;
                        labware.is_filter = tipLabware.is_filter;
                        labware.is_lls = tipLabware.is_lls;

                        success = db.Updateable(labware).ExecuteCommand();
                    }
                    
                }
                else if(labware.labware_type_id.Equals("2"))
                {
                    // Type "2" works the other way round. Every active labware whose
                    // tip_loaded_type is this labware's id receives these tip fields and is saved,
                    // with one update per dependent row. With no dependents, success keeps the
                    // first update's count.
                    List<LandaRa.XDAL.Labware> labwares = LabwareDB.GetLabwareBytiploadedtype(labware.labware_id);
                    foreach (LandaRa.XDAL.Labware item in labwares)
                    {
                        item.tip_name = labware.tip_name;
                        item.tip_volume_max = labware.tip_volume_max;
                        item.tip_use_volume_max = labware.tip_use_volume_max;
                        item.tip_air_volume = labware.tip_air_volume;
                        item.tip_length = labware.tip_length;
                        item.tip_header_height = labware.tip_header_height;
                        item.tip_cone_height = labware.tip_cone_height;
                        item.tip_cone_radius_max = labware.tip_cone_radius_max;
                        item.tip_cone_radius_min = labware.tip_cone_radius_min;
                        item.press_tip_power = labware.press_tip_power;
                        item.press_tip_depth = labware.press_tip_depth;
                        item.press_tipinto_depth = labware.press_tipinto_depth;
                        item.quit_tip = labware.quit_tip;
                        item.is_filter = labware.is_filter;
                        item.is_lls = labware.is_lls;

                        success = db.Updateable(item).ExecuteCommand();
                    }
                }
                
            }
            return success;
        }

        /// <summary>
        /// 更新耗材状态
        /// </summary>
        public static int DeleteLabwareIntodb(LandaRa.XDAL.Labware labware)
        {
            using (SqlSugarClient db = GetInstance())
            {
                // Updateable writes every column of the passed entity to the row with the same
                // primary key. The new status is therefore whatever labware_status the caller set,
                // and no row is removed.
                return db.Updateable(labware).ExecuteCommand();
            }
        }
        /// <summary>
        /// 得到吸头类耗材
        /// </summary>
        public static ObservableCollection<LandaRa.XDAL.Labware> GetTipLabwareFromdb()
        {
            using (SqlSugarClient db = GetInstance())
            {
                // Tip labware is picked by the stored type name text, not by labware_type_id.
                return new ObservableCollection<LandaRa.XDAL.Labware>(db.Queryable<LandaRa.XDAL.Labware>().Where(it => it.labware_status.Equals(1) && it.labware_type.Equals("吸头盒")).ToList());
            }
        }

        /// <summary>
        /// 根据耗材ID得到耗材
        /// </summary>
        /// <param name="labwareId">耗材ID</param>
        public static LandaRa.XDAL.Labware GetLabware( string labwareId = "")
        {
            using (SqlSugarClient db = GetInstance())
            {
               // Only active rows match, so the callers in this class treat an id whose
               // labware_status is not 1 the same as an unknown id.
               return db.Queryable<LandaRa.XDAL.Labware>().Single(it => it.labware_status.Equals(1) && it.labware_id.Equals(labwareId));
            }
        }


        /// <summary>
        /// 得到装载指定吸头的耗材
        /// </summary>
        /// <param name="tiploadedtype">吸头耗材ID</param>
        public static List<LandaRa.XDAL.Labware>  GetLabwareBytiploadedtype( string tiploadedtype="")
        {
            using (SqlSugarClient db = GetInstance())
            {
                // Finds active labware whose tip_loaded_type holds the given labware id.
                // UpdateLabwareIntodb uses this to push tip settings to them.
                return db.Queryable<LandaRa.XDAL.Labware>().Where(it => it.labware_status.Equals(1) && it.tip_loaded_type.Equals(tiploadedtype)).ToList();
            }
        }
        /// <summary>
        /// 得到吸头的堆垛耗材
        /// </summary>
        /// <param name="labware">吸头耗材</param>

        public static ObservableCollection<LandaRa.XDAL.Labware> GetPiledlabwareOfALabware(LandaRa.XDAL.Labware labware)
        {
            // piled_script is read as a JSON object whose "list" array holds entries with
            // "labwereid", "x", "y" and "z". A null or empty script yields an empty collection.
            string jsonString = labware.piled_script;
            ObservableCollection<LandaRa.XDAL.Labware> piledlabwares = new ObservableCollection<LandaRa.XDAL.Labware>();
            if (!string.IsNullOrEmpty(jsonString))
            {
                // JObject.Parse throws on text that is not a JSON object, and the cast throws if
                // "list" is not an array. A missing "list" leaves the result empty.
                JObject jsonobj = JObject.Parse(jsonString);
                JArray wellnameArr = (JArray)jsonobj["list"];
                if (wellnameArr != null)
                {
                    for (int well_i = 0; well_i < wellnameArr.Count; well_i++)
                    {
                        LandaRa.XDAL.Labware piledlabware = new LandaRa.XDAL.Labware();
                        // GetLabware returns null for an inactive or missing id, and that entry is
                        // skipped; the new instance created just above is discarded.
                        piledlabware = LabwareDB.GetLabware(wellnameArr[well_i]["labwereid"].ToString());
                        if (piledlabware == null)
                        {
                            continue;
                        }
                        // The coordinates are copied as strings onto the looked-up record. An
                        // entry missing one of these keys makes ToString throw. Each entry costs
                        // one separate database query.
                        piledlabware.x = wellnameArr[well_i]["x"].ToString();
                        piledlabware.y = wellnameArr[well_i]["y"].ToString();
                        piledlabware.z = wellnameArr[well_i]["z"].ToString();
                        piledlabwares.Add(piledlabware);
                    }
                }
            }
            return piledlabwares;
        }
    }
}
