/*
 * Queries and updates Lattice rows. Most lookups join each lattice to its SoftwareInformation
 * record by software_information_id and filter on that record's software_device_number, so a
 * device number selects one device's lattices. The overload that also takes an arm id reshapes its
 * list for display, moving a trailing P0 entry to the front and prepending a placeholder.
 */
using DataRWDAL.Base;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using LandaRa.XDAL;

namespace DataRWDAL
{
    public class LatticeDB : BaseDB
    {
        /// <summary>
        /// 获取点位
        /// </summary>
        /// <param name="deviceNumber"></param>
        /// <returns></returns>
        public static List<Lattice> GetLatticeDataFromdb(String deviceNumber)
        {
            using (var db = GetInstance())
            {
                // Left join on software_information_id; because the Where tests a column of the
                // joined table, lattices without a matching software record are not returned for a
                // non-null deviceNumber.
                return db.Queryable<Lattice, SoftwareInformation>((st, sc) => new JoinQueryInfos(
                    SqlSugar.JoinType.Left, st.software_information_id == sc.software_information_id)).Where((st, sc) => sc.software_device_number == deviceNumber).ToList();
            }
        }

        public static List<Lattice> GetLatticeDataFromdb(String deviceNumber, int device_arm_id)
        {
            using (var db = GetInstance())
            {
                var list = db.Queryable<Lattice, SoftwareInformation>((st, sc) => new JoinQueryInfos(
                    SqlSugar.JoinType.Left, st.software_information_id == sc.software_information_id)).Where((st, sc) => sc.software_device_number == deviceNumber && st.device_arm_id == device_arm_id).ToList();
                // The query sets no order, so the row treated as last is whichever one the
                // database returns last.
                if (list != null && list.Count > 0)
                {
                    var last = list[list.Count - 1];
                    // Example: rows P1, P2, P0 become P0, P1, P2; if the last row is anything
                    // other than P0, the order is kept.
                    if (last.lattice_num.Equals("P0"))
                    {
                        list.RemoveAt(list.Count - 1);
                        list.Insert(0, last);
                    }
                }
                // The placeholder, with lattice_id "0" and text "请选择", is always inserted at index
                // 0, so the result holds at least one entry even when no lattice matches; the
                // example above ends as 请选择, P0, P1, P2.
                Lattice lattice = new Lattice();
                lattice.lattice_id = "0";
                lattice.lattice_num = "请选择";
                list.Insert(0, lattice);
                return list;
            }
        }


        /// <summary>
        /// 根据ID获取点位信息
        /// </summary>
        /// <param name="latticeId"></param>
        /// <returns></returns>
        public static Lattice GetLatticeDataByIdFromdb(String latticeId)
        {
            using (var db = GetInstance())
            {
                return db.Queryable<Lattice>().Single(it => it.lattice_id.Equals(latticeId));
            }
        }

        /// <summary>
        /// 根据机械臂编号、设备编号和点位ID获取点位信息
        /// </summary>
        /// <param name="latticeNum"></param>
        /// <param name="armId"></param>
        /// <param name="deviceNumber"></param>
        /// <returns></returns>
        public static Lattice GetLatticeDataByIdFromdb(String latticeNum, int armId, String deviceNumber)
        {
            using (var db = GetInstance())
            {
                // Lattice number, arm and device number are matched together; Single expects at
                // most one match.
                return db.Queryable<Lattice, SoftwareInformation>((st, sc) => new JoinQueryInfos(
                    SqlSugar.JoinType.Left, st.software_information_id == sc.software_information_id)).Where((st, sc) => sc.software_device_number == deviceNumber && st.device_arm_id == armId && st.lattice_num.Equals(latticeNum)).Single();
            }
        }

        public static List<Lattice> GetTrashLatticeDataByIdFromdb(string armId, string deviceNumber)
        {
            // armId arrives as text and is converted before the connection is opened;
            // Convert.ToInt32 throws on non-numeric text and turns null into 0.
            int new_armId = Convert.ToInt32(armId);
            using (var db = GetInstance())
            {
                // Returns only lattices flagged with is_trash equal to 1 for that device and arm.
                return db.Queryable<Lattice, SoftwareInformation>((st, sc) => new JoinQueryInfos(
                    SqlSugar.JoinType.Left, st.software_information_id == sc.software_information_id)).Where((st, sc) => sc.software_device_number == deviceNumber && st.device_arm_id == new_armId && st.is_trash == 1).ToList();
            }
        }


        /// <summary>
        /// 更新点位信息
        /// </summary>
        /// <param name="lattice"></param>
        /// <returns></returns>
        public static int UpdateLatticeIntodb(Lattice lattice)
        {
            using (var db = GetInstance())
            {
                return db.Updateable(lattice).ExecuteCommand();
            }
        }
    }
}
