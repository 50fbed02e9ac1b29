/*
 * Loads the method entries offered to the user. One overload returns every method with
 * method_status 1, ordered by method_id. The other joins softwarersmethod, method and
 * softwareinformation to find the active methods linked to a software record by its device number.
 * It maps each row to Method and can append one generated Method per configured device. MySQL
 * errors are logged and the methods collected so far are still returned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using DataEntity.Device;
using DataEntity.Share;
using DataRWDAL;
using DataRWDAL.Base;
using DataRWDAL.Device;
using HxEnum;
using MySql.Data.MySqlClient;
using SqlSugar;
using XCommon.Log;

namespace LandaRa.XDAL
{
    public class MethodDB : BaseDB
    {   
        #region 公共数据

        /// <summary>
        /// 从数据库查询数据
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<Method> GetMethodFromdb()
        {
            using (SqlSugarClient _db = BaseDB.GetInstance())
            {
                return new ObservableCollection<Method>(_db.Queryable<Method>().Where(it=>it.method_status.Equals(1)).OrderBy(it=>it.method_id).ToList());
            }
        }
        /// <summary>
        /// 从数据库查询数据
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<Method> GetMethodFromdb(string deviceName,bool isAddDevice = true)
        {
            ObservableCollection<Method> _methodLists= new ObservableCollection<Method>();
            var sql="";
            try
            {
                using (SqlSugarClient _db = BaseDB.GetInstance())
                {
                    // The device number is passed as the @deviceName parameter instead of being
                    // concatenated, and only l.* is selected so each row carries just the method
                    // columns.
                    dynamic obj = _db.Queryable("softwarersmethod", "t").AddJoinInfo("method", "l", "t.method_id=l.method_id and l.method_status=1", JoinType.Inner)
                  .AddJoinInfo("softwareinformation", "lt", "lt.software_information_id=t.software_information_id and lt.software_device_number=@deviceName", JoinType.Inner)
                  .AddParameters(new SugarParameter("@deviceName", deviceName))
                  .Select("l.*");
                    var expandoObjectList = obj.ToList();
                    foreach (ExpandoObject dyn in expandoObjectList)
                    {
                        // Each dynamic row is converted into a Method and kept in query order.
                        var item = dyn.ToEntity<Method>();
                        _methodLists.Add(item);
                    }                 
                    if (isAddDevice)
                    {
                        // Device entries come from the shared software record, not from
                        // deviceName, so Shared.SoftwareInformation must be set before this runs.
                        List<DeviceConfigModel> _list1 = DeviceConfigDB.GetDeviceConfigListByProjectId(Shared.SoftwareInformation.software_information_id);
                        foreach (var item in _list1)
                        {
                            Method model = new Method();
                            // A null Id becomes method_id 0; any other Id is converted with
                            // Convert.ToInt32.
                            model.method_id = item.Id == null ? 0 : Convert.ToInt32(item.Id);
                            model.method_name = item.Name;
                            model.method_status = HxEnum.EnumManagement.GetEnumValue(MethodStatusEnum.Success);
                            model.method_content = item.Name;
                            model.method_Tipcontent = string.Empty;
                            model.method_ico = item.EquipmentImg;
                            model.method_group_id = HxEnum.EnumManagement.GetEnumValue(MethodGroupEnum.Device);
                            model.method_support = HxEnum.EnumManagement.GetEnumValue(MethodSupportEnum.CobraMe);
                            model.method_type = HxEnum.EnumManagement.GetEnumValue(MethodTypeEnum.Write);
                            _methodLists.Add(model);
                        }
                    }

                }
            }
            catch (MySqlException exception)
            {
                // Only MySqlException is caught and it is not rethrown, so callers receive the
                // methods added before the failure; other exceptions still propagate.
                LoggerHelper.ErrorLog("执行：" + sql, exception);
            }
            return _methodLists;
        }

        #endregion 公共数据
    }
}
