/*
 * Loads every bacteria colour row, ordered by bacteria_color_id and with no status filter, into a
 * new ObservableCollection, using an instance from GetInstance that is disposed before the method
 * returns.
 */
using System.Collections.ObjectModel;
using System.Linq;
using LandaRa.XDAL;
using DataRWDAL.Base;
using SqlSugar;

namespace DataRWDAL
{
    public class BacteriaColorDB: BaseDB
    {
        /// <summary>
        /// 获得菌落颜色列表
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<BacteriaColor> GetBacteriaColorList()
        {
            using (var db = GetInstance())
            {
                ObservableCollection<BacteriaColor> plist = new ObservableCollection<BacteriaColor>(db.Queryable<BacteriaColor>().OrderBy(it =>  it.bacteria_color_id).ToList());
                return plist;
            }
        }
    }
}
