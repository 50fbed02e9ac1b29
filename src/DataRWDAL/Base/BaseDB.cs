/*
 * Central SqlSugar access for the MySQL data layer. GetInstance builds a new client from the
 * appSettings connection string, and GetPage, GetList and the shown device DB classes that derive
 * from this one each create such a client in a using block for one query. Connections close
 * themselves after each command, so the connection string is the only state kept between calls.
 * CreateClassFile is a separate helper that generates entity classes from the database schema.
 */
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DataEntity.Page;
using XCommon.SqlSugar;
using System.Configuration;

namespace DataRWDAL.Base
{
    public class BaseDB
    {
        /// <summary>
        /// 连接字符串
        /// </summary>
        private static readonly string m_connString = ConfigurationManager.AppSettings["mysqlstring"];

        /// <summary>
        /// 获取数据库操作实例
        /// </summary>
        /// <returns></returns>
        public static SqlSugarClient GetInstance()
        {
            // A new client is made on each call. IsAutoCloseConnection makes SqlSugar open and
            // close the connection around each command, so callers never open it.
            // ExtMethods.GetExpMethods is registered so its custom functions can be used inside
            // query expressions.
            SqlSugarClient db = new SqlSugarClient(new ConnectionConfig
            {
                ConnectionString = m_connString,
                DbType = DbType.MySql,
                IsAutoCloseConnection = true,
                ConfigureExternalServices = new ConfigureExternalServices()
                {
                    SqlFuncServices = ExtMethods.GetExpMethods
                }
            });
            // Turns on SqlSugar's Ado log events, so any handler attached to this client is raised
            // for the SQL it runs.
            db.Ado.IsEnableLogEvent = true;
            return db;
        }

        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="pagination">分页实体</param>
        /// <param name="whereExpression">查询条件</param>
        /// <returns>分页列表</returns>
        public static Tuple<List<T>, int> GetPage<T>(Pagination pagination, Expression<Func<T, bool>> whereExpression, Expression<Func<T, object>> orderExpression = null, OrderByType orderType = OrderByType.Asc) where T : class, new()
        {
            using (SqlSugarClient db = BaseDB.GetInstance())
            {
                // ToPageList fills this through ref with the number of rows that match the filter
                // across all pages, not just the returned page.
                int totalcount = 0;
                List<T> list = null;
                if (orderExpression == null)
                {
                    // Without an order expression, rows come in whatever order the database
                    // returns. Example: 45 matching rows with PageSize 20 and Current 3 give a
                    // list of 5 rows and totalcount 45.
                    list = db.Queryable<T>().Where(whereExpression).ToPageList(pagination.Current, pagination.PageSize, ref totalcount).ToList();
                }
                else
                {
                    list = db.Queryable<T>().Where(whereExpression).OrderBy(orderExpression,orderType).ToPageList(pagination.Current, pagination.PageSize, ref totalcount).ToList();
                }
                return new Tuple<List<T>, int>(list, totalcount);
            }
        }

        /// <summary>
        /// 获取泛型列表
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        public static List<T> GetList<T>(int topNum, Expression<Func<T, bool>> whereExpression,
            Expression<Func<T, object>> orderExpression, OrderByType orderType) where T : class, new()
        {
            using (SqlSugarClient db = BaseDB.GetInstance())
            {
                List<T> list = new List<T>();
                if (orderExpression == null)
                {
                    // A topNum of -1 means no limit; any other value goes to Take, so 10 returns
                    // at most 10 rows.
                    if (topNum == -1)
                    {
                        list = db.Queryable<T>().Where(whereExpression).ToList();
                    }
                    else
                    {
                        list = db.Queryable<T>().Where(whereExpression).Take(topNum).ToList();
                    }
                }
                else
                {
                    if (topNum == -1)
                    {
                        list = db.Queryable<T>().Where(whereExpression).OrderBy(orderExpression, orderType).ToList();
                    }
                    else
                    {
                        list = db.Queryable<T>().Where(whereExpression).OrderBy(orderExpression, orderType)
                        .Take(topNum).ToList();
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// 表结构生成
        /// </summary>
        public static void CreateClassFile()
        {
            using (SqlSugarClient db = BaseDB.GetInstance())
            {
                // DbFirst reads the table structure and writes one class per table. The templates
                // below replace SqlSugar's defaults, so each generated class is a partial class
                // deriving from BaseModel, with the given using block and a summary comment per
                // property. The property template keeps the default by returning old.
                db.DbFirst.SettingClassTemplate(old =>
                {
                    return @"{using}

namespace {Namespace}
{
	{ClassDescription}{SugarTable}
	public partial class {ClassName} : BaseModel
	    {
	{PropertyName}
	    }
}

";
                })
                .SettingNamespaceTemplate(old =>
				{
					return @"using SqlSugar;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;";
				})
                .SettingPropertyDescriptionTemplate(old =>
                {
                    return @"           /// <summary>
           /// {PropertyDescription}
           /// </summary>";
                })
                .SettingPropertyTemplate(old =>
                {
                    return old;
                })
                .CreateClassFile(@"D:\Model\bak", "FlowManage.Model.Model");
            }
        }
    }
}
