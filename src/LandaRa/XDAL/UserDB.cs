/*
 * Reads and writes user accounts, roles and role menu trees through instances from GetInstance,
 * each disposed at the end of its using block. User lookups and existence checks only match rows
 * with status 1, DelUserById sets status to 0 instead of deleting the row, and Search filters the
 * joined list from GetAllUserInfo in memory. Menu trees are built recursively from each menu row's
 * comma-separated children_id: GetARoleMenu keeps every descendant, while GetARoleRealMenu keeps
 * only the menus in a role's comma-separated menu_id list or those leading to one.
 * GetWholeRoleMenuByUserId prunes the full top-level trees against the role's entries from
 * GetRoleMenuByUserId.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using LandaRa.XDAL;
using DataRWDAL.Base;
using SqlSugar;
using MySql.Data.MySqlClient;
using System.Data;
using XCommon.Log;
using DataEntity.User;

namespace LandaRa.XDAL
{
    public class UserDB : BaseDB
    {
        /// <summary>
        /// 判断用户是否存在
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        /// <returns></returns>
        public static Boolean isExistUserByUserInfo(String username, string password = "")
        {
            Boolean result = false;
            List<UserInfo> userObject1;
            using (var db = GetInstance())
            {
                if (password != "")
                {
                    userObject1 = db.Queryable<UserInfo>().Where(it => it.status.Equals(1) && ( it.username.Equals(username) && it.userpwd.Equals(password)) ).ToList();
                    if (userObject1 != null && userObject1.Count > 0)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    List<UserInfo> userObject2 = db.Queryable<UserInfo>().Where(it => it.status.Equals(1) && it.username.Equals(username)).ToList();
                    if (userObject2 != null && userObject2.Count > 0)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        //根据用户名获取用户信息
        public static UserInfo GetUserInfByUserName(string username)
        {
            UserInfo model = null;
            string sql = string.Empty;
            using (var db = GetInstance())
            {
                UserInfo user = db.Queryable<UserInfo>().Where(it => it.status.Equals(1) && it.username.Equals(username)).Single();
                return user;
            }

        }

        //根据用户ID获取用户信息
        public static UserInfo GetUserInfByUserId(string userId)
        {
            UserInfo model = null;
            string sql = string.Empty;
            using (var db = GetInstance())
            {
                UserInfo user = db.Queryable<UserInfo>().Where(it => it.status.Equals(1) && it.id.Equals(userId)).Single();
                return user;
            }
        }

        ///获取所有未删除的用户信息
        public static List<UserInfo> GetAllUserInfo()
        {
            List<UserInfo> userlist = null;
            string sql = string.Empty;
            using (var db = GetInstance())
            {
                // Inner join on t.authority = l.Id, so a user whose authority matches no row in
                // t_roles is left out. The value of l.name comes back under the key name, which
                // the switch maps to authorityname.
                dynamic userObjects = db.Queryable("t_userinfo", "t").AddJoinInfo("t_roles", "l", "t.authority=l.Id", JoinType.Inner).Select("t.*,l.name");
                if (userObjects != null)
                {
                    userlist = new List<UserInfo>();
                    // Each row is enumerated as an ExpandoObject, a dictionary from column name to
                    // value, so columns are matched by their exact, case-sensitive key. Keys the
                    // switch does not list are ignored.
                    foreach (ExpandoObject userObject in userObjects.ToList())
                    {
                        UserInfo userTemp1 = new UserInfo();
                        foreach (KeyValuePair<String, Object> item in userObject)
                        {
                            String key = item.Key.ToString();
                            // A null value becomes an empty string. For numeric and date columns,
                            // empty or blank text is replaced before conversion: a blank status
                            // becomes 0, and a blank date becomes the fixed fallback date written
                            // in each date case.
                            String value = (item.Value == null) ? "" : item.Value.ToString();
                            switch (key)
                            {
                                case "Id":
                                    userTemp1.id = value.ToString();
                                    break;

                                case "authority":
                                    userTemp1.authority = value.ToString();
                                    break;

                                case "status":
                                    // Convert.ToInt32 throws FormatException for non-numeric text
                                    // such as 'x'; only empty or whitespace text is replaced by
                                    // '0'.
                                    userTemp1.status = Convert.ToInt32(value.Trim() != "" ? value : "0");
                                    break;

                                case "username":
                                    userTemp1.username = value.ToString();
                                    break;

                                case "userpwd":
                                    userTemp1.userpwd = value.ToString();
                                    break;

                                case "truename":
                                    userTemp1.truename = value.ToString();
                                    break;

                                case "loginstate":
                                    userTemp1.loginstate = Convert.ToInt32(value.Trim() != "" ? value : "0");
                                    break;

                                case "logintime":
                                    // The DateTime value's text is parsed back by
                                    // Convert.ToDateTime with the current culture, which
                                    // round-trips within the same culture. Unparsable text throws
                                    // FormatException, and the same holds for the other date
                                    // columns below.
                                    userTemp1.logintime = Convert.ToDateTime(value.Trim() != "" ? value : "2022-10-09");
                                    break;

                                // This is the role's name from the joined t_roles table, not a
                                // column of the user row.
                                case "name":
                                    userTemp1.authorityname = value.ToString();
                                    break;

                                case "department":
                                    userTemp1.department = value.ToString();
                                    break;

                                case "phone":
                                    userTemp1.phone = value.ToString();
                                    break;

                                case "email":
                                    userTemp1.email = value.ToString();
                                    break;

                                case "EffectiveDate":
                                    userTemp1.EffectiveDate = Convert.ToDateTime(value.Trim() != "" ? value : "2022-10-09");
                                    break;

                                case "pcmac":
                                    userTemp1.pcmac = value.ToString();
                                    break;

                                case "pcip":
                                    userTemp1.pcip = value.ToString();
                                    break;

                                case "authorize":
                                    userTemp1.authorize = value.ToString();
                                    break;

                                case "Remark":
                                    userTemp1.Remark = value.ToString();
                                    break;

                                case "loginerrornum":
                                    userTemp1.loginerrornum = Convert.ToInt32(value.Trim() != "" ? value : "0");
                                    break;

                                case "LockTime":
                                    userTemp1.LockTime = Convert.ToDateTime(value.Trim() != "" ? value : "2022-10-09");
                                    break;

                                case "createname":
                                    userTemp1.createname = value.ToString();
                                    break;

                                case "createtime":
                                    userTemp1.createtime = Convert.ToDateTime(value.Trim() != "" ? value : "2022-10-09");
                                    break;

                                case "modifyname":
                                    userTemp1.modifyname = value.ToString();
                                    break;

                                case "modifytime":
                                    userTemp1.modifytime = Convert.ToDateTime(value.Trim() != "" ? value : "2022-10-09");
                                    break;

                                default:
                                    break;
                            }
                        }
                        userlist.Add(userTemp1);
                    }
                }
            }
            return userlist;
        }

        /// <summary>
        /// 获取用户角色数据
        /// </summary>
        /// <returns></returns>
        public static List<RoleTab> GetRoles()
        {
            List<RoleTab> rolelist = null;
            string sql = string.Empty;
            using (var db = GetInstance())
            {
                List<RoleTab> roleObjects = db.Queryable<RoleTab>().ToList();
                rolelist = roleObjects;
            }
            return rolelist;
        }

        /// <summary>
        /// 修改角色菜单菜单分配
        /// </summary>
        /// <param name="roleTab"></param>
        /// <returns></returns>
        public static int UpdateRoleIntodb(RoleTab roleTab)
        {
            int number;
            using (var db = GetInstance())
            {
                number = db.Updateable(roleTab).ExecuteCommand();
            }
            return number;
        }

        //添加用户信息
        public static int AddUserIntodb(UserInfo userInfo)
        {
            int number = 0;
            using (var db = GetInstance())
            {
                number = db.Insertable(userInfo).ExecuteCommand();
            }
            return number;
        }

        //修改用户信息
        public static int UpdateUserIntodb(UserInfo userInfo)
        {
            int number = 0;
            using (var db = GetInstance())
            {
                number = db.Updateable(userInfo).ExecuteCommand();
            }
            return number;
        }

        /// <summary>
        /// 删除用户
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Boolean DelUserById(string id)
        {
            using (var db = GetInstance())
            {
                // This lookup opens its own instance; db is used only for the update below.
                UserInfo userInfo = GetUserInfByUserId(id);
                if (userInfo == null)
                {
                    return false;
                }
                userInfo.status = 0;
                int number = db.Updateable(userInfo).ExecuteCommand();
                if (number > 0)
                {
                    return true;

                }
            }
            return false;
        }

        /// <summary>
        /// 搜索功能过滤
        /// </summary>
        /// <param name="name">名字</param>
        /// <param name="phone">手机号</param>
        /// <param name="state">状态</param>
        /// <param name="authority">权限</param>
        /// <returns></returns>
        public static List<UserInfo> Search(String name, String phone, String state, String authority)
        {
            List<UserInfo> user = GetAllUserInfo();
            if (String.IsNullOrEmpty(name) && String.IsNullOrEmpty(phone) && String.IsNullOrEmpty(state) && String.IsNullOrEmpty(authority))
            {
                // With no criteria, the whole list comes back as a copy, including users of any
                // status.
                if (user != null) return user.ToList();
            }
            if (!String.IsNullOrEmpty(authority)) user = user.Where(s => s.authority == authority).ToList();
            if (user == null) return null;
            // The state must be numeric text: Convert.ToInt32 runs once for each user and throws
            // FormatException on text such as 'on'. It is compared with status, so '0' lists
            // removed users.
            if (!String.IsNullOrEmpty(state)) user = user.Where(s => s.status == Convert.ToInt32(state)).ToList();
            if (user == null) return null;
            // Contains is a case-sensitive ordinal match, and users with a null phone are not
            // matched by a phone filter.
            if (!String.IsNullOrEmpty(phone)) user = user.Where(s => s.phone != null && s.phone.Contains(phone)).ToList();
            if (user == null) return null;
            // The name is matched against username, not truename; e.g. 'adm' matches 'admin' but
            // not 'Admin'.
            if (!String.IsNullOrEmpty(name)) user = user.Where(s => s.username.Contains(name)).ToList();
            if (user == null) return null;
            return user.ToList();
        }

        /// <summary>
        /// Holds the result of the latest GetWholeRoleMenuByUserId call, which replaces it with a
        /// new list before filling it.
        /// </summary>
        private static List<RoleMenu> roleAllMenuLists = null;
        /// <summary>
        /// Holds the result of the latest GetRoleMenuByUserId call; it is likewise replaced at the
        /// start of each call and that new list is returned.
        /// </summary>
        private static List<RoleMenu> roleAllMenus = new List<RoleMenu>();

        /// <summary>
        /// 根据用户ID获取用户菜单信息
        /// </summary>
        /// <returns></returns>
        public static List<RoleMenu> GetRoleMenuByUserId(string userId)
        {
            roleAllMenus = new List<RoleMenu>();
            // This SQL text serves only as context in the error log; the query that actually runs
            // is the SqlSugar join below.
            string sql = @"select r.Name,r.MenuId from t_userinfo t, t_roles r where t.authority=r.Id and t.Id='" + userId + "' and t.status=1";
            try
            {
                using (var db = GetInstance())
                {
                    //只查用户ID
                    RoleTab roleTab = db.Queryable<RoleTab, UserInfo>((sc, st) =>
                  new JoinQueryInfos(
                      JoinType.Inner, st.authority == sc.role_id)
                  ).Where((sc, st) => st.id == userId && st.status == 1).Single();
                    if (roleTab != null)
                    {
                        string menuIdsWith = string.Empty;
                        menuIdsWith = roleTab.menu_id.ToString();

                        if (menuIdsWith != "")
                        {
                            // Splitting '1,5,' gives '1', '5' and '', and the check below skips
                            // the empty piece.
                            string[] menuids = menuIdsWith.Split(',');
                            for (var m = 0; m < menuids.Length; m++)
                            {
                                if (!menuids[m].Equals(""))
                                {
                                    RoleMenu roleMenu = new RoleMenu();
                                    // Each id is passed along with the whole list, so that a
                                    // descendant is kept only when it is listed itself or leads to
                                    // a listed id.
                                    roleMenu = GetARoleRealMenu(menuids[m], menuIdsWith);//获得菜单对象
                                    roleAllMenus.Add(roleMenu);
                                }
                            }
                        }

                    }
                }
            }
            catch (MySqlException ex)
            {
                // Only MySqlException is caught; the entries built before the failure are still
                // returned.
                LoggerHelper.ErrorLog("执行：" + sql, ex);
            }
            return roleAllMenus;
        }

        /// <summary>
        /// 获取根据角色下的权限以及未分配的菜单菜单权限
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static List<RoleMenu> GetWholeRoleMenuByUserId(string userId)
        {
            // rolwiths holds an entry for every id in the role's menu_id, so Exists on it tests
            // whether an id is listed directly.
            List<RoleMenu> rolwiths = GetRoleMenuByUserId(userId);
            roleAllMenuLists = new List<RoleMenu>();
            // Used only as context for the error log, like the SQL text in GetRoleMenuByUserId.
            string sql = @"select t.Id,t.Name,t.ChildrenId from t_menu t where t.Level=0 and t.state=1";
            try
            {
                using (var db = GetInstance())
                {
                    //获取主菜单
                    var menus = db.Queryable<MenuTab>().Where(it => it.level.Equals(0) && it.state.Equals(1));
                    if (menus.Count() > 0)
                    {
                        for (int x = 0; x < menus.Count(); x++)
                        {
                            RoleMenu roleMenu = new RoleMenu();
                            // Each top menu is loaded with every descendant, and the pruning below
                            // only removes nodes.
                            roleMenu = GetARoleMenu(menus.ToList()[x].menu_id.ToString());
                            roleAllMenuLists.Add(roleMenu);
                        }
                    }
                }
                if (roleAllMenuLists.Count > 0)
                {
                    List<RoleMenu> delMenus = new List<RoleMenu>();
                    for (int i = 0; i < roleAllMenuLists.Count; i++)
                    {
                        // mc counts the listed children and listed grandchildren found under this
                        // top menu; any count above 0 keeps the top menu.
                        int mc = 0;
                        if (roleAllMenuLists[i].rolemenuchildren != null && roleAllMenuLists[i].rolemenuchildren.Count > 0)
                        {
                            int ccount = roleAllMenuLists[i].rolemenuchildren.Count;
                            List<RoleMenu> rolechildrenMenus = new List<RoleMenu>();
                            //循环子菜单
                            for (int j = 0; j < ccount; j++)
                            {
                                //如果菜单存在子菜单直接放过主菜单
                                if (rolwiths.Exists(x => x.rolemenuid.Equals(roleAllMenuLists[i].rolemenuchildren[j].rolemenuid)))
                                {
                                    mc += 1;//用于判断是否范围主菜单
                                    continue;
                                }
                                else
                                {
                                    //通过判断该主菜单目前角色拥有的菜单是不是拥有该主菜单
                                    RoleMenu rolemenu = rolwiths.FirstOrDefault(x => x.rolemenuid.Equals(roleAllMenuLists[i].rolemenuid));
                                    // Example: top menu 1 has child 2 (with children 4 and 5) and
                                    // a childless child 3, and the role list is '1,4'. The role's
                                    // entry 1 holds 2 with only 4, so 5 is removed here; child 3
                                    // is not under entry 1 and has no listed grandchild, so it is
                                    // dropped; 1 is listed, giving menu 1 holding 2 holding 4.
                                    if (rolemenu != null && rolemenu.rolemenuchildren.Exists(x => x.rolemenuid.Equals(roleAllMenuLists[i].rolemenuchildren[j].rolemenuid)))//如果有该子菜单
                                    {
                                        if (roleAllMenuLists[i].rolemenuchildren[j].rolemenuChildIds != "")
                                        {
                                            for (int z = 0; z < rolemenu.rolemenuchildren.Count; z++)
                                            {
                                                RoleMenu childR = rolemenu.rolemenuchildren.FirstOrDefault(x => x.rolemenuid.Equals(roleAllMenuLists[i].rolemenuchildren[j].rolemenuid));//判断该子菜单的下一个子菜单是不是存在
                                                //子菜单
                                                if (childR != null)
                                                {
                                                    //如果目前角色包括的递进菜单是没有子权限的有就移除掉未分配的子菜单
                                                    if (childR.rolemenuChildIds == "")
                                                    {
                                                        // childR was built from the same menu row, so its
                                                        // rolemenuChildIds is empty only when the menu has
                                                        // no children; in that case the full tree's
                                                        // grandchildren are cleared.
                                                        roleAllMenuLists[i].rolemenuchildren[j].rolemenuchildren.Clear();
                                                    }
                                                    else
                                                    {
                                                        // Grandchildren that the role's trimmed child lacks
                                                        // are removed. ToList() iterates over a copy, so
                                                        // removing from the live list inside the loop does
                                                        // not break the enumeration.
                                                        foreach (RoleMenu rm in roleAllMenuLists[i].rolemenuchildren[j].rolemenuchildren.ToList())
                                                        {
                                                            RoleMenu rrm = childR.rolemenuchildren.FirstOrDefault(x => x.rolemenuid.Equals(rm.rolemenuid));
                                                            if (rrm != null)
                                                            {
                                                                continue;
                                                            }
                                                            else
                                                            {
                                                                roleAllMenuLists[i].rolemenuchildren[j].rolemenuchildren.Remove(rm);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The child is neither listed nor under the role's entry
                                        // for its top menu. It survives only if some grandchild is
                                        // listed directly, and then every one of its grandchildren
                                        // stays.
                                        int rpc = 0;//是否存在有不其中的子菜单,有子菜单的下的菜单就不作处理了，
                                        if (roleAllMenuLists[i].rolemenuchildren[j].rolemenuchildren != null)
                                        {
                                            foreach (RoleMenu rm in roleAllMenuLists[i].rolemenuchildren[j].rolemenuchildren)
                                            {
                                                RoleMenu rrm = rolwiths.FirstOrDefault(x => x.rolemenuid.Equals(rm.rolemenuid));
                                                if (rrm != null)
                                                {
                                                    rpc += 1;
                                                    mc += 1;
                                                }
                                            }
                                        }
                                        //如果没有子菜单与角色重复
                                        if (rpc > 0)
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            // Removals are collected and applied after the loop,
                                            // because j indexes this same children list.
                                            rolechildrenMenus.Add(roleAllMenuLists[i].rolemenuchildren[j]);
                                        }
                                    }
                                }
                            }
                            //移除角色没有的菜单权限
                            for (int k = 0; k < rolechildrenMenus.Count; k++)
                            {
                                roleAllMenuLists[i].rolemenuchildren.Remove(rolechildrenMenus[k]);
                            }
                        }

                        //是否存在主菜单
                        if (mc > 0)
                        {

                        }
                        else
                        {
                            //如果角色不存在该主菜单下的任何菜单
                            if (rolwiths.Exists(x => x.rolemenuid.Equals(roleAllMenuLists[i].rolemenuid)))
                            {
                                // The top menu is listed by the role itself. With list '1' alone
                                // in the example above, both children are removed and menu 1 stays
                                // with an empty child list.
                                continue;
                            }
                            else
                            {
                                // The top menu has no listed descendant and is not listed itself,
                                // so the whole top menu is dropped after the loop.
                                delMenus.Add(roleAllMenuLists[i]);
                            }
                        }
                    }
                    //移除角色没有的主菜单权限
                    for (int n = 0; n < delMenus.Count; n++)
                    {
                        roleAllMenuLists.Remove(delMenus[n]);
                    }
                }
            }
            catch (MySqlException ex)
            {
                // A MySqlException here is logged, and the list is returned as built and trimmed
                // so far.
                LoggerHelper.ErrorLog("执行：" + sql, ex);
            }
            return roleAllMenuLists;
        }

        /// <summary>
        /// 获取角色中的菜单对象（已配置的菜单）
        /// </summary>
        /// <param name="menuId"></param>
        /// <returns></returns>
        public static RoleMenu GetARoleMenu(string menuId)
        {
            RoleMenu returnremenu = new RoleMenu();
            try
            {
                using (var db = GetInstance())
                {
                    MenuTab menuTabs = db.Queryable<MenuTab>().Where(it => it.menu_id.Equals(menuId)).Single();
                    if (menuTabs != null)
                    {
                        //获得菜单ID
                        returnremenu.rolemenuid = menuTabs.menu_id.ToString();
                        //获得菜单名字
                        returnremenu.rolemenuname = menuTabs.name.ToString();

                        //获取子菜单，菜单中有未分配的菜单
                        returnremenu.rolemenuChildIds = menuTabs.children_id == null ? "" : menuTabs.children_id.ToString();
                        // For a menu with no children, rolemenuchildren is not assigned here; the
                        // pruning code checks it for null before using Count.
                        if (returnremenu.rolemenuChildIds.Length > 0)
                        {
                            returnremenu.rolemenuchildren = new List<RoleMenu>();
                            string[] subs = returnremenu.rolemenuChildIds.Split(',');
                            for (int i = 0; i < subs.Length; i++)
                            {
                                RoleMenu rolechildrenmenu = new RoleMenu();
                                rolechildrenmenu = GetARoleMenu(subs[i]);
                                // Child ids that have no menu row come back null and are skipped.
                                if (rolechildrenmenu != null)
                                {
                                    returnremenu.rolemenuchildren.Add(rolechildrenmenu);
                                }
                            }
                        }
                        else
                        {
                            returnremenu.rolemenuChildIds = "";
                        }
                    }
                    else
                    {
                        returnremenu = null;
                    }
                }
            }
            catch (MySqlException ex)
            {
                // On a MySqlException, the partly filled node is returned rather than null.
                LoggerHelper.ErrorLog("执行：", ex);
            }

            return returnremenu;
        }



        /// <summary>
        /// 获取角色实际拥有的菜单对象
        /// </summary>
        /// <param name="menuId"></param>
        /// <param name="menuIdsWith"></param>
        /// <returns></returns>
        public static RoleMenu GetARoleRealMenu(string menuId, string menuIdsWith)
        {
            RoleMenu returnremenu = new RoleMenu();
            try
            {
                using (var db = GetInstance())
                {
                    MenuTab menuTabs = db.Queryable<MenuTab>().Where(it => it.menu_id.Equals(menuId)).Single();
                    if (menuTabs != null)
                    {
                        //获得菜单ID
                        returnremenu.rolemenuid = menuTabs.menu_id.ToString();
                        //获得菜单名字
                        returnremenu.rolemenuname = menuTabs.name.ToString();
                        returnremenu.rolemenuChildIds = menuTabs.children_id == null ? "" : menuTabs.children_id.ToString();
                        if (returnremenu.rolemenuChildIds.Length > 0)
                        {
                            returnremenu.rolemenuchildren = new List<RoleMenu>();
                            string[] subs = returnremenu.rolemenuChildIds.Split(',');
                            for (int i = 0; i < subs.Length; i++)
                            {
                                //获取子菜单
                                RoleMenu rolechildrenmenu = new RoleMenu();
                                rolechildrenmenu = GetARoleRealMenu(subs[i], menuIdsWith);
                                if (rolechildrenmenu == null)
                                {
                                    continue;
                                }
                                // Ids are compared as exact strings after splitting, so ' 4' with
                                // a leading space does not match '4'.
                                if (menuIdsWith.Split(',').Contains(rolechildrenmenu.rolemenuid))
                                {
                                    returnremenu.rolemenuchildren.Add(rolechildrenmenu);
                                }
                                else
                                {
                                    // A childless menu has no list at all and an emptied one has
                                    // Count 0; in both cases the unlisted child is dropped.
                                    if (rolechildrenmenu.rolemenuchildren != null && rolechildrenmenu.rolemenuchildren.Count > 0)
                                    {
                                        returnremenu.rolemenuchildren.Add(rolechildrenmenu);
                                    }
                                }
                            }
                        }
                        else
                        {
                            returnremenu.rolemenuChildIds = "";
                        }
                    }
                    else
                    {
                        returnremenu = null;
                    }
                }
            }
            catch (MySqlException ex)
            {
                // On a MySqlException, the partly built node is returned.
                LoggerHelper.ErrorLog("执行：", ex);
            }
            return returnremenu;
        }

        /// <summary>
        /// 获取实简单的RoleTab对象
        /// </summary>
        /// <param name="roleId"></param>
        /// <returns></returns>
        public static RoleTab GetARoleTab(string roleId)
        {
            RoleTab roleToback = null;
            try
            {
                using (var db = GetInstance())
                {
                    RoleTab roleTab = db.Queryable<RoleTab>().Where(it => it.role_id.Equals(roleId)).Single();
                    roleToback = roleTab;
                }
            }
            catch (MySqlException ex)
            {
                LoggerHelper.ErrorLog("执行：", ex);
            }
            return roleToback;
        }


        /// <summary>
        /// 获取所有的菜单权限
        /// </summary>
        /// <returns></returns>
        public static List<MenuTab> GetAllMenuTab()
        {
            List<MenuTab> roleToback = null;
            try
            {
                using (var db = GetInstance())
                {
                    List<MenuTab> roleTab = db.Queryable<MenuTab>().ToList();
                    roleToback = roleTab;
                }
            }
            catch (MySqlException ex)
            {
                LoggerHelper.ErrorLog("执行：", ex);
            }
            return roleToback;
        }

        /// <summary>
        /// 获取赋值给子菜单的角色菜单带（已配置的菜单权限）
        /// </summary>
        /// <param name="menuId"></param>
        /// <returns></returns>
        public static List<RoleMenu> GetSubRolwMenus(string menuId)
        {
            List<RoleMenu> returnre = new List<RoleMenu>();
            //子菜单
            RoleMenu roleMenu = GetARoleMenu(menuId);
            if (roleMenu.rolemenuChildIds != "")
            {
                // The children list of the freshly built node is handed back directly.
                returnre = roleMenu.rolemenuchildren;
            }
            return returnre;
        }
    }
}
