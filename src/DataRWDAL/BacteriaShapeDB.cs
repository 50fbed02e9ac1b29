/*
 * Reads every bacteria shape row, sorted by bacteria_shape_id ascending, and returns it as an
 * ObservableCollection. The list is built with ToList before the database instance from
 * GetInstance is disposed.
 */
using DataRWDAL.Base;
using HxEnum;
using SqlSugar;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using XCommon.SqlSugar;
using LandaRa.XDAL;

namespace DataRWDAL
{
    /// <summary>
    /// 菌型数据库接口
    /// </summary>
    public class BacteriaShapeDB : BaseDB
    {
        /// <summary>
        /// 获取所有菌型
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<BacteriaShape> GetBacteriaShapeList()
        {
            using (var db = GetInstance())
            {
                return new ObservableCollection<BacteriaShape>( db.Queryable<BacteriaShape>().OrderBy(it => it.bacteria_shape_id, OrderByType.Asc).ToList());
            }
        }
    }
}
