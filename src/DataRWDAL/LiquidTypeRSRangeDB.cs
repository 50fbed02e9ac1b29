/*
 * Serves liquid type lists and the links that tie liquid types, liquid ranges, device arms and
 * liquids together. A link query joins LiquidTypeRSRange with Liquid, LiquidType and LiquidRange
 * into dynamic rows. ToEntity then maps those rows onto Liquid objects by property name. Link rows
 * are inserted as given and changed only through updates that match type, range, arm and active
 * status.
 */
using DataRWDAL.Base;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using LandaRa.XDAL;

namespace DataRWDAL
{
    public class LiquidTypeRSRangeDB : BaseDB
    {
        /// <param name="lType">0只有详细 1只查找默认 2都显示</param>
        public static List<LandaRa.XDAL.LiquidType> GetLiquidTypeFromdb(int lType)
        {
            // Every branch puts a placeholder type with id "0" at index 0. The returned list is
            // therefore never empty, and its first item is always that placeholder.
            List<LandaRa.XDAL.LiquidType> types = new List<LandaRa.XDAL.LiquidType>();
            using (SqlSugarClient db = GetInstance())
            {
                if (lType == 1||lType ==0)
                {
                     // Unlike LiquidTypeDB, no liquid_type_status filter is applied here, so
                     // inactive types are included. Rows come oldest timestamp first.
                     types= db.Queryable<LandaRa.XDAL.LiquidType>().Where(it => it.is_default_type.Equals(lType) ).OrderBy(it => it.timestamp, OrderByType.Asc).ToList();
                    LiquidType liquidType = new LiquidType();
                    liquidType.liquid_type_id = "0";
                    liquidType.liquid_type_name = "所有类型";
                    liquidType.liquid_type_name_en = "All";
                    types.Insert(0, liquidType);
                }
                else if (lType == 2)
                {
                    types =db.Queryable<LandaRa.XDAL.LiquidType>().OrderBy(it => it.timestamp, OrderByType.Asc).ToList();
                    LiquidType liquidType = new LiquidType();
                    liquidType.liquid_type_id = "0";
                    liquidType.liquid_type_name = "所有类型";
                    liquidType.liquid_type_name_en = "All";
                    types.Insert(0, liquidType);
                }
                else
                {
                    // Any other lType skips the database and returns a list holding only the
                    // placeholder.
                    LiquidType liquidType = new LiquidType();
                    liquidType.liquid_type_id = "0";
                    liquidType.liquid_type_name = "所有类型";
                    liquidType.liquid_type_name_en = "All";
                    types.Insert(0, liquidType);
                }

            }
           
            return types;
        }

        /// <summary>
        /// 得到液面类型--规则根据液体类型、允许空和液面范围
        /// </summary>
        public static ObservableCollection<LandaRa.XDAL.Liquid> GetLiquidFromdbByTypeAndRange(string liquidTypeId, string liquidRangeId, string armId)
        {
            using (SqlSugarClient db = GetInstance())
            {
                // All filters sit in the inner join's condition, so only active links for the
                // given type, range and arm, whose liquid is also active, come back. The values
                // are bound as @liquidTypeId, @liquidRangeId and @armId. Each row carries every
                // Liquid column plus the type and range names.
                var table = db.Queryable("LiquidTypeRSRange", "t").
                    AddJoinInfo("Liquid", "l", "t.liquid_id=l.liquid_id and t.liquid_type_id=@liquidTypeId and t.liquid_range_id=@liquidRangeId and t.device_arm_id=@armId and t.liquid_rs_status=1 and l.liquid_status=1", JoinType.Inner).AddJoinInfo("LiquidType", "lt", "lt.liquid_type_id=t.liquid_type_id", JoinType.Inner).AddJoinInfo("LiquidRange", "lr", "lr.liquid_range_id=t.liquid_range_id", JoinType.Inner).Select("t.liquid_type_id,lt.liquid_type_name,lt.liquid_type_name_en,lr.liquid_range_name,lr.liquid_range_name_en,t.liquid_range_id,t.device_arm_id,l.*")
                    .AddParameters(new { liquidTypeId = liquidTypeId, liquidRangeId = liquidRangeId, armId = armId });
                List<ExpandoObject> logotypes = table.ToList();
                ObservableCollection<LandaRa.XDAL.Liquid> liquids = new ObservableCollection<LandaRa.XDAL.Liquid>();
                foreach (ExpandoObject eo in logotypes)
                {
                    // ToEntity fills only the Liquid properties whose names match column names.
                    // device_arm_id is then set from the argument on every result.
                    var entity = eo.ToEntity<LandaRa.XDAL.Liquid>();
                    entity.device_arm_id = armId;
                    liquids.Add(entity);
                }
                return liquids;
            }

        }
        /// <summary>
        /// 插入
        /// </summary>
        public static int AddLiquidTypeRSRangeIntodb(LandaRa.XDAL.LiquidTypeRSRange liquidTypeRSRange)
        {
            using (SqlSugarClient db = GetInstance())
            {
                // There is no transaction or catch here, unlike the other inserts in these
                // classes, so database errors reach the caller.
                return db.Insertable(liquidTypeRSRange).ExecuteCommand();
            }
        }
        /// <summary>
        /// 更新液体类型和液体范围关系，插入关系有问题就执行这个更新
        /// </summary>
        public static int UpdateLiquidTypeRSRangeIntodb(LandaRa.XDAL.LiquidTypeRSRange liquidTypeRSRange)
        {
            using (SqlSugarClient db = GetInstance())
            {
                // Only rows still at liquid_rs_status 1 for the same range, type and arm are
                // changed. The return value is the affected-row count, which is 0 when no active
                // link exists.
                return db.Updateable(liquidTypeRSRange).Where(it => it.liquid_range_id.Equals(liquidTypeRSRange.liquid_range_id) && it.liquid_type_id.Equals(liquidTypeRSRange.liquid_type_id) && it.device_arm_id.Equals(liquidTypeRSRange.device_arm_id) && it.liquid_rs_status.Equals(1)).ExecuteCommand();
            }
        }

        /// <summary>
        /// Sets the fields given in liquidTypeRSRange rather than deleting rows; like the update it
        /// matches the arm, so only this arm's active link for the type and range is changed.
        /// </summary>
        public static int DeleteLiquidTypeRSRangeIntodb(LandaRa.XDAL.LiquidTypeRSRange liquidTypeRSRange)
        {
            using (SqlSugarClient db = GetInstance())
            {
                return db.Updateable(liquidTypeRSRange).Where(it => it.liquid_range_id.Equals(liquidTypeRSRange.liquid_range_id) && it.liquid_type_id.Equals(liquidTypeRSRange.liquid_type_id) && it.device_arm_id.Equals(liquidTypeRSRange.device_arm_id) && it.liquid_rs_status.Equals(1)).ExecuteCommand();
            }
        }
    }
    public static class ExpandoObjectExtensions
    {
        /// <summary>
        /// Builds a new T and copies each key/value pair onto the public property with the same
        /// name, compared case-sensitively. Keys with no matching property, and null values, are
        /// skipped, which leaves that property at its default.
        /// </summary>
        public static T ToEntity<T>(this ExpandoObject expando) where T : class, new()
        {
            var entity = new T();
            var entityType = entity.GetType();

            foreach (var kvp in expando)
            {
                var propertyName = kvp.Key;
                var propertyValue = kvp.Value;
                // 获取属性信息
                var property = entityType.GetProperty(propertyName);
                if (property == null)
                    continue; // 如果实体类中没有对应的属性，则跳过

                // 如果ExpandoObject的属性值可用，直接赋值并继续
                if (propertyValue != null && property.PropertyType.IsAssignableFrom(propertyValue.GetType()))
                {
                    property.SetValue(entity, propertyValue);
                    continue;
                }

                // 属性类型转换
                // 对于ExpandoObject中的值是dynamic类型或者不是直接赋值的情况进行转换
                if (propertyValue != null)
                {
                    // Otherwise a TypeDescriptor converter is tried. For numeric properties, this
                    // accepts strings: a value "12" sets an int property to 12. A long 12 aimed at
                    // an int property cannot be converted this way and is skipped.
                    var converter = TypeDescriptor.GetConverter(property.PropertyType);
                    if (converter.CanConvertFrom(propertyValue.GetType()))
                    {
                        property.SetValue(entity, converter.ConvertFrom(propertyValue), null);
                    }
                }
            }

            return entity;
        }
    }
}
