/*
 * Manages labware types in the database and supplies fixed option lists for round wells. Rows are
 * never physically removed. DeleteLabwareTypeFromdb sets labware_type_status to 0, and the list
 * query keeps only status 1 rows, so a deleted type drops out of the lists while
 * GetLabwareTypeInfo can still load it by id. GetIsDoubleLabwareTypeOndb checks a type against
 * stored rows for duplicates; the add and update methods do no such check themselves. The matrix,
 * diameter and height option lists are built in memory with no database access.
 */
using DataRWDAL.Base;
using SqlSugar;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using XCommon.SqlSugar;
using LandaRa.XDAL;

namespace DataRWDAL
{
    public class LabwareTypeDB: BaseDB
    {
        /// <summary>
        /// 获取单个载板类型
        /// </summary>
        /// <param name="labwareTypeId"></param>
        /// <returns></returns>
        public static LabwareType GetLabwareTypeInfo(int labwareTypeId)
        {
            using (var db = GetInstance())
            {
               // The int argument is converted to text because labwaretype_id is compared as a
               // string; for example, 7 looks up "7".
               return  db.Queryable<LabwareType>().Single(it => it.labwaretype_id.Equals(labwareTypeId.ToString()));
            }
        }
        /// <summary>
        /// 获取载板类型数据
        /// </summary>
        /// <param name="lType">LabwareType类 0--全部；1--默认；2--自定义</param>
        /// <returns></returns>
        public static ObservableCollection<LabwareType> GetLabwareTypeFromdb(int lType)
        {
            // This empty collection is always replaced by one of the switch branches.
            var observerlabwaretype = new ObservableCollection<LabwareType>();
            using (var db = GetInstance())
            {
                // lType 1 returns default types (is_default_type 1) and 2 returns custom ones
                // (is_default_type 0). Any other value, including 0, returns all types. Every
                // branch keeps only active rows with labware_type_status 1 and sorts them by
                // labwaretype_id ascending.
                switch (lType)
                {
                    case 1:
                         observerlabwaretype = new ObservableCollection<LabwareType>(db.Queryable<LabwareType>().Where(it => it.is_default_type.Equals(1)&& it.labware_type_status.Equals(1)).OrderBy(it => it.labwaretype_id, OrderByType.Asc).ToList());
                        break;
                    case 2:
                         observerlabwaretype = new ObservableCollection<LabwareType>(db.Queryable<LabwareType>().Where(it => it.is_default_type.Equals(0) && it.labware_type_status.Equals(1)).OrderBy(it => it.labwaretype_id, OrderByType.Asc).ToList());
                        break;
                    default:
                         observerlabwaretype = new ObservableCollection<LabwareType>(db.Queryable<LabwareType>().Where(it =>it.labware_type_status.Equals(1)).OrderBy(it => it.labwaretype_id, OrderByType.Asc).ToList());
                        break;
                }
                // Returned inside the using block; the rows were already fetched by ToList, so
                // disposing db afterwards leaves the collection intact.
                return observerlabwaretype;
            }
        }
        /// <summary>
        /// 添加载板类型到数据库
        /// </summary>
        /// <param name="labwareType"></param>
        /// <returns></returns>
        public static int AddLabwareTypeIntodb(LabwareType labwareType)
        {
            using (var db = GetInstance())
            {
                // Returns the affected row count; no duplicate check is made here.
                return db.Insertable(labwareType).ExecuteCommand();
            }
        }
        /// <summary>
        /// 判断载板类型名称,载板类型粗略大小(mm),孔或格的形状=圆形孔的矩阵直径(mm)或 矩形格边长(mm)是否与库里面的数据重复
        /// </summary>
        /// <param name="labwareType"></param>
        /// <returns></returns>
        public static bool GetIsDoubleLabwareTypeOndb(LabwareType labwareType)
        {
            // re only ever changes from false to true, so one hit in either check makes the result
            // true.
            var re = false;
            using (var db = GetInstance())
            {
                
                // A non-null id means an existing record is being edited, so both checks
                // exclude the record's own row.
                if (labwareType.labwaretype_id != null)
                {
                    //检验载板名称
                    var query1 =db.Queryable<LabwareType>().Where(it => it.labwaretype_name.Equals(labwareType.labwaretype_name) && it.labware_type_status.Equals(labwareType.labware_type_status) && !it.labwaretype_id.Equals(labwareType.labwaretype_id)).ToList().Count;
                    //检验孔或格的形状=圆形孔的矩阵直径(mm)或 矩形格边长(mm)是否与库里面的数据重复
                    var query3 = db.Queryable<LabwareType>().Where(it => it.labware_well_name_en.Equals(labwareType.labware_well_name_en) && it.labware_type_status.Equals(labwareType.labware_type_status)&&!it.labwaretype_id.Equals(labwareType.labwaretype_id)).ToList().Count;

                    // Only two columns are compared: labwaretype_name and labware_well_name_en.
                    // Both checks count only rows that share the candidate's labware_type_status,
                    // so a deleted row with status 0 does not block an active type.
                    if (query1 > 0)
                    {
                        // Example: editing type id "3" while active row "5" has the same name
                        // gives query1 = 1 and a result of true. Row "3" itself never counts.
                        re = true;
                    }
                    if (query3 > 0)
                    {
                        re = true;
                    }
                }
                else
                {
                    //检验载板名称
                    var query1 = db.Queryable<LabwareType>().Where(it => it.labwaretype_name.Equals(labwareType.labwaretype_name) && it.labware_type_status.Equals(labwareType.labware_type_status)).ToList().Count;
                    //检验孔或格的形状=圆形孔的矩阵直径(mm)或 矩形格边长(mm)是否与库里面的数据重复
                    var query3 = db.Queryable<LabwareType>().Where(it => it.labware_well_name_en.Equals(labwareType.labware_well_name_en)  && it.labware_type_status.Equals(labwareType.labware_type_status)).ToList().Count;

                    // For a new type with a null id, every row with the same status counts,
                    // including rows the caller might be replacing.
                    if (query1 > 0 )
                    {
                        re = true;
                    }
                    if (query3 > 0)
                    {
                        re = true;
                    }
                }
                
            }
            // False means neither the name nor labware_well_name_en clashes with a row of the same
            // status.
            return re;
        }
        /// <summary>
        /// 删除载板类型
        /// </summary>
        /// <param name="labwaretypeid"></param>
        /// <returns></returns>
        public static int DeleteLabwareTypeFromdb(string labwaretypeid)
        {
            using (var db = GetInstance())
            {
                // Soft delete: only labware_type_status is set to 0 and the row stays. Returns the
                // number of rows updated, which is 0 when the id is unknown.
                return db.Updateable<LabwareType>().SetColumns(it => it.labware_type_status == 0).Where(it => it.labwaretype_id.Equals(labwaretypeid)).ExecuteCommand();
            }
        }
        /// <summary>
        /// 载板类型修改入库
        /// </summary>
        /// <param name="labwareType"></param>
        /// <returns></returns>
        public static int UpdateLabwareTypeFromdb(LabwareType labwareType)
        {
            using (var db = GetInstance())
            {
                // Writes every column of the passed object to the row matched by its primary key,
                // so the caller must pass a fully populated LabwareType.
                return db.Updateable<LabwareType>(labwareType).ExecuteCommand();
            }
        }
        /// <summary>
        /// 获取圆孔的矩阵数
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<LabwareRoundShape> GetLabwareRoundShapeData()
        {
            // Fixed choices with ids 1 to 4. Each id equals the number in its roundshape_name; for
            // example, id 3 is "3格".
            var labwareRoundShapes = new ObservableCollection<LabwareRoundShape>();
            // The same variable is pointed at a new object before each Add, so each list entry is
            // a separate instance.
            LabwareRoundShape labwareRoundShape = new LabwareRoundShape();
            labwareRoundShape.roundshape_id = 1;
            labwareRoundShape.roundshape_name = "1格";
            labwareRoundShapes.Add(labwareRoundShape);
            labwareRoundShape = new LabwareRoundShape();
            labwareRoundShape.roundshape_id = 2;
            labwareRoundShape.roundshape_name = "2格";
            labwareRoundShapes.Add(labwareRoundShape);
            labwareRoundShape = new LabwareRoundShape();
            labwareRoundShape.roundshape_id = 3;
            labwareRoundShape.roundshape_name = "3格";
            labwareRoundShapes.Add(labwareRoundShape);
            labwareRoundShape = new LabwareRoundShape();
            labwareRoundShape.roundshape_id = 4;
            labwareRoundShape.roundshape_name = "4格";
            labwareRoundShapes.Add(labwareRoundShape);
            return labwareRoundShapes;
        }
        /// <summary>
        /// 获取圆孔的内直径
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<LabwareRoundDiameter> GetLabwareRoundDiameterData()
        {
            // Eleven fixed diameter choices with ids 1 to 11, in ascending size order. The names
            // are the values as text, from "35" to "200", with no unit in the text.
            var labwareRoundDiameters = new ObservableCollection<LabwareRoundDiameter>();
            LabwareRoundDiameter labwareRoundDiameter = new LabwareRoundDiameter();
            labwareRoundDiameter.roundiameter_id = 1;
            labwareRoundDiameter.roundiameter_name = "35";
            labwareRoundDiameters.Add(labwareRoundDiameter);
            labwareRoundDiameter = new LabwareRoundDiameter();
            labwareRoundDiameter.roundiameter_id = 2;
            labwareRoundDiameter.roundiameter_name = "55";
            labwareRoundDiameters.Add(labwareRoundDiameter);
            labwareRoundDiameter = new LabwareRoundDiameter();
            labwareRoundDiameter.roundiameter_id = 3;
            labwareRoundDiameter.roundiameter_name = "60";
            labwareRoundDiameters.Add(labwareRoundDiameter);
            labwareRoundDiameter = new LabwareRoundDiameter();
            labwareRoundDiameter.roundiameter_id = 4;
            labwareRoundDiameter.roundiameter_name = "65";
            labwareRoundDiameters.Add(labwareRoundDiameter);
            labwareRoundDiameter = new LabwareRoundDiameter();
            labwareRoundDiameter.roundiameter_id = 5;
            labwareRoundDiameter.roundiameter_name = "75";
            labwareRoundDiameters.Add(labwareRoundDiameter);
            labwareRoundDiameter = new LabwareRoundDiameter();
            labwareRoundDiameter.roundiameter_id = 6;
            labwareRoundDiameter.roundiameter_name = "90";
            labwareRoundDiameters.Add(labwareRoundDiameter);
            labwareRoundDiameter = new LabwareRoundDiameter();
            labwareRoundDiameter.roundiameter_id = 7;
            labwareRoundDiameter.roundiameter_name = "100";
            labwareRoundDiameters.Add(labwareRoundDiameter);
            labwareRoundDiameter = new LabwareRoundDiameter();
            labwareRoundDiameter.roundiameter_id = 8;
            labwareRoundDiameter.roundiameter_name = "120";
            labwareRoundDiameters.Add(labwareRoundDiameter);
            labwareRoundDiameter = new LabwareRoundDiameter();
            labwareRoundDiameter.roundiameter_id = 9;
            labwareRoundDiameter.roundiameter_name = "150";
            labwareRoundDiameters.Add(labwareRoundDiameter);
            labwareRoundDiameter = new LabwareRoundDiameter();
            labwareRoundDiameter.roundiameter_id = 10;
            labwareRoundDiameter.roundiameter_name = "180";
            labwareRoundDiameters.Add(labwareRoundDiameter);
            labwareRoundDiameter = new LabwareRoundDiameter();
            labwareRoundDiameter.roundiameter_id = 11;
            labwareRoundDiameter.roundiameter_name = "200";
            labwareRoundDiameters.Add(labwareRoundDiameter);
            return labwareRoundDiameters;
        }
        /// <summary>
        /// 获取圆孔的内高度
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<LabwareRoundHeight> GetLabwareRoundHeightData()
        {
            // Four fixed height choices with ids 1 to 4 and names "9", "10", "15" and "20". A new
            // collection is built on every call, so changing it does not affect later calls.
            var labwareRoundHeights = new ObservableCollection<LabwareRoundHeight>();
            LabwareRoundHeight labwareRoundHeight = new LabwareRoundHeight();
            labwareRoundHeight.roundheight_id = 1;
            labwareRoundHeight.roundheight_name = "9";
            labwareRoundHeights.Add(labwareRoundHeight);
            labwareRoundHeight = new LabwareRoundHeight();
            labwareRoundHeight.roundheight_id = 2;
            labwareRoundHeight.roundheight_name = "10";
            labwareRoundHeights.Add(labwareRoundHeight);
            labwareRoundHeight = new LabwareRoundHeight();
            labwareRoundHeight.roundheight_id = 3;
            labwareRoundHeight.roundheight_name = "15";
            labwareRoundHeights.Add(labwareRoundHeight);
            labwareRoundHeight = new LabwareRoundHeight();
            labwareRoundHeight.roundheight_id = 4;
            labwareRoundHeight.roundheight_name = "20";
            labwareRoundHeights.Add(labwareRoundHeight);
            return labwareRoundHeights;
        }
    }
}
