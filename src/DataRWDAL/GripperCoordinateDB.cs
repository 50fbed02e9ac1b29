/*
 * Looks up gripper coordinate rows that match all three keys: a software information id, an arm id
 * and a lattice number. Every match is returned as a list, and no ordering is applied.
 */
using DataRWDAL.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using XCommon.SqlSugar;
using LandaRa.XDAL;

namespace DataRWDAL
{
    public class GripperCoordinateDB:BaseDB
    {
        /// <summary>
        /// 获取夹爪坐标数据
        /// </summary>
        /// <param name="software_information_id"></param>
        /// <param name="device_arm_id"></param>
        /// <param name="lattice_num"></param>
        /// <returns></returns>
        public static List<GripperCoordinate> GetAGripperCoordinateFromdb(string software_information_id,int device_arm_id,
         string lattice_num)
        {
            using (var db = GetInstance())
            {
                // An empty list, not null, comes back when no row matches.
                return db.Queryable<GripperCoordinate>().Where(it => it.software_information_id.Equals(software_information_id) && it.device_arm_id.Equals(device_arm_id) && it.lattice_num.Equals(lattice_num)).ToList();
            }
        }
    }
}
