/*
 * Reads and writes PositionModel rows, each belonging to a software record through
 * software_information_id and carrying a name, a type and a relation_Id. Every method opens its
 * own instance from GetInstance and disposes it before returning. Single-row lookups work by id,
 * by name within one software record, or by relation id. GetList returns a software record's
 * positions sorted by name, and removal works on a whole software record and type at once.
 */
using DataEntity.Rack;
using DataRWDAL.Base;
using System.Collections.Generic;
using System.Linq;

namespace DataRWDAL.Rack
{
    public class PositionDB : BaseDB
    {
        /// <summary>
        /// 根据ID获取信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static PositionModel GetInfoById(string id)
        {
            using (var db = GetInstance())
            {
                return db.Queryable<PositionModel>().Single(it => it.id.Equals(id));
            }
        }

        /// <summary>
        /// 根据位置名称和软件ID获取
        /// </summary>
        /// <param name="positinName"></param>
        /// <param name="softwareInformationId"></param>
        /// <returns></returns>
        public static PositionModel GetInfoByPositinName(string positinName, string softwareInformationId)
        {
            using (var db = GetInstance())
            {
                // The name is matched together with the software id, so equal names under
                // different software records do not collide here; Single expects at most one hit.
                return db.Queryable<PositionModel>().Single(it => it.name.Equals(positinName) && it.software_information_id.Equals(softwareInformationId));
            }
        }

        /// <summary>
        /// 根据关系ID获取位置、料架配置
        /// </summary>
        /// <param name="relationId"></param>
        /// <returns></returns>
        public static PositionModel GetInfoByRelationId(string relationId)
        {
            using (var db = GetInstance())
            {
                // Single is used, so one relation id is expected to map to at most one position.
                return db.Queryable<PositionModel>().Single(it => it.relation_Id.Equals(relationId));
            }
        }

        /// <summary>
        /// 根据软件ID获取位置、料架配置列表
        /// </summary>
        /// <param name="softwareInformationId"></param>
        /// <returns></returns>
        public static List<PositionModel> GetList(string softwareInformationId)
        {
            using (var db = GetInstance())
            {
                // The sort is given as raw text, so it depends on the table column being named
                // name; renaming the property would not be caught at compile time.
                return db.Queryable<PositionModel>().Where(it => it.software_information_id.Equals(softwareInformationId)).OrderBy("name Asc").ToList();
            }
        }

        /// <summary>
        /// 添加一条信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>

        public static int Add(PositionModel model)
        {
            using (var db = GetInstance())
            {
                return db.Insertable(model).ExecuteCommand();
            }
        }

        /// <summary>
        /// 批量添加数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int AddList(List<PositionModel> model)
        {
            using (var db = GetInstance())
            {
                // The whole list goes to one Insertable call instead of one insert per item.
                return db.Insertable(model).ExecuteCommand();
            }
        }

        /// <summary>
        /// 更新位置、料架信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int Update(PositionModel model)
        {
            using (var db = GetInstance())
            {
                return db.Updateable(model).ExecuteCommand();
            }
        }

        /// <summary>
        /// 根据软件ID和位置类型删除
        /// </summary>
        /// <param name="softwareInformationId"></param>
        /// <param name="positionType"></param>
        /// <returns></returns>
        public static int DelBySoftwareInformationId(string softwareInformationId, int positionType)
        {
            using (var db = GetInstance())
            {
                // Deletes every position of the software record that has the given type; positions
                // of other types under the same record stay.
                return db.Deleteable<PositionModel>(it => it.software_information_id.Equals(softwareInformationId) && it.type == positionType).ExecuteCommand();
            }
        }
    }
}
