/*
 * Loads every bacteria edge row, ordered by bacteria_edge_id and with no status filter, into a new
 * ObservableCollection, using an instance from GetInstance that is disposed before the method
 * returns.
 */
using System.Collections.ObjectModel;
using System.Linq;
using LandaRa.XDAL;
using DataRWDAL.Base;
using SqlSugar;


namespace DataRWDAL
{
    public class BacteriaEdgeDB : BaseDB
    {
        /// <summary>
        /// 获得菌落边缘列表
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<BacteriaEdge> GetBacteriaEdgeList()
        {
            using (var db = GetInstance())
            {
                ObservableCollection<BacteriaEdge> plist = new ObservableCollection<BacteriaEdge>(db.Queryable<BacteriaEdge>().OrderBy(it => it.bacteria_edge_id).ToList());
                return plist;
            }
        }
    }
}
