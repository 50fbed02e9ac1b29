/*
 * Reads and writes Bacteria rows, and each database call opens its own instance from GetInstance
 * and disposes it at the end of its using block. The lists and the duplicate-name check only
 * consider rows with bacteria_status 1. The position dropdown list is built in code and needs no
 * database.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using LandaRa.XDAL;
using DataRWDAL.Base;
using SqlSugar;


namespace DataRWDAL
{
    public class BacteriaDB: BaseDB
    {
        /// <summary>
        /// 获取单个菌（通过菌ID获取）
        /// </summary>
        /// <param name="bacteriaid">菌ID</param>
        /// <returns></returns>
        public static Bacteria GetABacteriaFromdb(string bacteriaid)
        {
            using (var db = GetInstance())
            {
                Bacteria bacteria = db.Queryable<Bacteria>().Single(it => it.bacteria_id.Equals(bacteriaid));
                return bacteria;
            }
        }

        /// <summary>
        /// 添加菌种
        /// </summary>
        /// <param name="bacteria">菌种对象</param>
        /// <returns></returns>
        public static int AddBacteriaIntodb(Bacteria bacteria)
        {
            using (var db = GetInstance())
            {
                return db.Insertable(bacteria).ExecuteCommand();
            }
        }

        /// <summary>
        /// 判断菌种名字是否存在（通过菌种名判断）
        /// </summary>
        /// <param name="bacteria">菌种对象</param>
        /// <returns>返回判断结果</returns>
        public static Boolean GetIsDoubleBacteriaOndb(Bacteria bacteria)
        {
            Boolean result = false;
            Int32 nums = 0;
            using (var db = GetInstance())
            {
                if (bacteria.bacteria_id != "")
                {
                    nums = db.Queryable<Bacteria>().Where(it => it.bacteria_name.Equals(bacteria.bacteria_name) && !it.bacteria_id.Equals(bacteria.bacteria_id) && it.bacteria_status.Equals(1)).Count();
                }
                else
                {
                    nums = db.Queryable<Bacteria>().Where(it => it.bacteria_name.Equals(bacteria.bacteria_name) && it.bacteria_status.Equals(1)).Count();
                }
                if (nums > 0)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// 更新某个菌种数据
        /// </summary>
        /// <param name="bacteria">菌种对象</param>
        /// <returns></returns>
        public static Int32 UpdateBacteriaIntodb(Bacteria bacteria)
        {
            using (var db = GetInstance())
            {
                return db.Updateable(bacteria).ExecuteCommand();
            }
        }

        /// <summary>
        /// An isDefault of 2 returns all active bacteria; any other value also requires
        /// is_default_type to equal it, e.g. 1 keeps only active rows whose is_default_type is 1.
        /// </summary>
        public static ObservableCollection<Bacteria> GetBacteriaListFromdb(int isDefault)
        {
            using (var db = GetInstance())
            {
                ObservableCollection<Bacteria> blist;
                if (isDefault == 2)
                {
                    blist = new ObservableCollection<Bacteria>(db.Queryable<Bacteria>().Where(it => it.bacteria_status.Equals(1)).ToList());
                }
                else
                {
                    blist = new ObservableCollection<Bacteria>(db.Queryable<Bacteria>().Where(it =>it.bacteria_status.Equals(1) && it.is_default_type.Equals(isDefault)).ToList());
                }
                return blist;
            }
        }

        /// <summary>
        /// A fixed two-item dropdown with ids '1' and '2', built fresh on each call without
        /// touching the database.
        /// </summary>
        public static ObservableCollection<DropdownName> GetBacteriaPositionListFromdb()
        {
            ObservableCollection<DropdownName> plist = new ObservableCollection<DropdownName>();

            DropdownName dn = new DropdownName();
            dn.dropdown_id = "1";
            dn.dropdown_name = "距离皿底距离";
            plist.Add(dn);

            DropdownName dn1 = new DropdownName();
            dn1.dropdown_id = "2";
            dn1.dropdown_name = "菌表面距离";
            plist.Add(dn1);
         
            return plist;
        }
    }
}
