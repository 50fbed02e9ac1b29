/*
 * Integration tests that drive UserDB against the shared database. Helpers insert fresh roles,
 * users and an eight-row menu tree under unique ids. The tests then check user lookups, updates,
 * soft deletion, search filters, and how role menu trees are built and pruned. Because the tables
 * also hold other tests' rows, results are narrowed to the ids each test created.
 */
using System.Collections.Generic;
using System.Linq;
using DataEntity.User;
using DataRWDAL.Base;
using LandaRa.XDAL;
using Xunit;

namespace DataRWDAL.Tests
{
    public class UserTests
    {
        /// <summary>
        /// Inserts the role directly through BaseDB and disposes the connection afterwards; menus
        /// is a comma-separated list of menu ids, stored as menu_id.
        /// </summary>
        static RoleTab AddRole(string menus = "")
        {
            var role = new RoleTab { role_id = Ids.New(), name = "r" + Ids.New(), menu_id = menus };
            using (var db = BaseDB.GetInstance())
            {
                db.Insertable(role).ExecuteCommand();
            }
            return role;
        }

        /// <summary>
        /// Adds the user through UserDB itself and requires a count of one, so a failed insert
        /// stops the test here; the password is always "pw", which the existence checks rely on.
        /// </summary>
        static UserInfo AddUser(string role, int status = 1, string phone = "")
        {
            var user = new UserInfo { id = Ids.New(), authority = role, status = status, username = "u" + Ids.New(), userpwd = "pw", phone = phone };
            Assert.Equal(1, UserDB.AddUserIntodb(user));
            return user;
        }

        // T(0)->A(1)->{A1,A2}, T->B; T2(0)->C; T3 top level but state 0. Returns T,A,B,A1,A2,T2,C,T3.
        static string[] AddMenuTree()
        {
            var menuIds = Enumerable.Range(0, 8).Select(_ => Ids.New()).ToArray();
            // Each tuple is (children_id, level, state) for the menuIds entry at the same index;
            // for example, index 0 names ids 1 and 2 as children at level 0, state 1, while index
            // 7 is level 0 with state 0.
            var rows = new[] { (menuIds[1] + "," + menuIds[2], 0, 1), (menuIds[3] + "," + menuIds[4], 1, 1), ("", 1, 1), ("", 2, 1), ("", 2, 1), (menuIds[6], 0, 1), ("", 1, 1), ("", 0, 0) };
            using (var db = BaseDB.GetInstance())
            {
                // The index from Select pairs each tuple with its id, so row i gets menuIds[i].
                db.Insertable(rows.Select((x, i) => new MenuTab { menu_id = menuIds[i], name = "n" + menuIds[i], children_id = x.Item1, level = x.Item2, state = x.Item3 }).ToList()).ExecuteCommand();
            }
            return menuIds;
        }

        /// <summary>
        /// Keeps the children's order, so the Assert.Equal checks below also check ordering.
        /// </summary>
        static string[] ChildIds(RoleMenu menu) => menu.rolemenuchildren.Select(x => x.rolemenuid).ToArray();

        [Fact]
        public void J22_Users_ExistGetAddUpdateSoftDeleteListAndRoles()
        {
            var role = AddRole();
            var user = AddUser(role.role_id);
            Assert.True(UserDB.isExistUserByUserInfo(user.username));
            Assert.True(UserDB.isExistUserByUserInfo(user.username, "pw"));
            Assert.False(UserDB.isExistUserByUserInfo(user.username, "bad"));
            Assert.Equal(user.id, UserDB.GetUserInfByUserName(user.username).id);
            var got = UserDB.GetUserInfByUserId(user.id);
            got.phone = "123";
            Assert.Equal(1, UserDB.UpdateUserIntodb(got));
            var all = UserDB.GetAllUserInfo().Single(x => x.id == user.id);
            // The tuple shows that the role's name is joined in as authorityname alongside the
            // updated phone.
            Assert.Equal((user.username, "123", role.role_id, role.name, 1), (all.username, all.phone, all.authority, all.authorityname, all.status));
            role.name = "n" + role.role_id;
            Assert.Equal(1, UserDB.UpdateRoleIntodb(role));
            Assert.Equal(role.name, UserDB.GetRoles().Single(x => x.role_id == role.role_id).name);
            Assert.True(UserDB.DelUserById(user.id));
            // A second delete of the same user returns false.
            Assert.False(UserDB.DelUserById(user.id));
            Assert.Null(UserDB.GetUserInfByUserId(user.id));
            Assert.Null(UserDB.GetUserInfByUserName(user.username));
            Assert.False(UserDB.isExistUserByUserInfo(user.username));
            Assert.False(UserDB.isExistUserByUserInfo(user.username, "pw"));
            // GetAllUserInfo still lists the deleted user with status 0, while every lookup above
            // treats it as gone.
            Assert.Equal(0, UserDB.GetAllUserInfo().Single(x => x.id == user.id).status); // soft delete
        }

        [Fact]
        public void UserSearch_FiltersByRoleStatePhoneAndName()
        {
            var role = AddRole();
            string key = Ids.New();
            var activeUser = AddUser(role.role_id, 1, "555" + key);
            var inactiveUser = AddUser(role.role_id, 0);
            var otherUser = AddUser(AddRole().role_id, 1, "9" + key);
            string[] mine = { activeUser.id, inactiveUser.id, otherUser.id };
            // Empty strings act as no filter, so results are narrowed to these three users to
            // ignore rows from other tests.
            IEnumerable<string> SearchIds(string name, string phone, string state, string roleId) => UserDB.Search(name, phone, state, roleId).Select(x => x.id).Where(mine.Contains);
            Assert.Equivalent(mine, SearchIds("", "", "", ""), true);
            Assert.Equivalent(new[] { activeUser.id, inactiveUser.id }, SearchIds("", "", "", role.role_id), true);
            Assert.Equal(new[] { inactiveUser.id }, SearchIds("", "", "0", role.role_id));
            // "5" + key occurs inside "555" + key but not inside "9" + key, so the phone filter
            // matches part of a number.
            Assert.Equal(new[] { activeUser.id }, SearchIds("", "5" + key, "", ""));
            // Dropping the first three characters, "u" plus two more, shows that the name filter
            // also matches a part.
            Assert.Equal(new[] { activeUser.id }, SearchIds(activeUser.username.Substring(3), "", "", ""));
            // The name matches, but the state filter of 0 excludes the active user.
            Assert.Empty(SearchIds(activeUser.username.Substring(3), "", "0", ""));
        }

        [Fact]
        public void J23_RoleMenus_TreeRealAndWholeMenus()
        {
            var menuIds = AddMenuTree();
            string menuT = menuIds[0], menuA = menuIds[1], menuB = menuIds[2], menuA1 = menuIds[3], menuA2 = menuIds[4];
            // The role holds T, A1 and T3, the top menu whose state is 0.
            var role = AddRole(string.Join(",", menuT, menuA1, menuIds[7]));
            var user = AddUser(role.role_id);
            Assert.Equal(role.menu_id, UserDB.GetARoleTab(role.role_id).menu_id);
            Assert.Subset(UserDB.GetAllMenuTab().Select(x => x.menu_id).ToHashSet(), menuIds.ToHashSet());
            var full = UserDB.GetARoleMenu(menuT);
            Assert.Equal(new[] { menuA, menuB }, ChildIds(full));
            Assert.Equal(new[] { menuA1, menuA2 }, ChildIds(full.rolemenuchildren[0]));
            // menuA is not the role's, but kept as the parent of its menuA1; menuB (a part of another id) and menuA2 dropped
            var real = UserDB.GetARoleRealMenu(menuT, role.menu_id + "," + menuB + "0");
            Assert.Equal(new[] { menuA }, ChildIds(real));
            Assert.Equal(new[] { menuA1 }, ChildIds(real.rolemenuchildren[0]));
            // The flat list gives the role's held ids in stored order, including T3 despite its
            // state.
            Assert.Equal(new[] { menuT, menuA1, menuIds[7] }, UserDB.GetRoleMenuByUserId(user.id).Select(x => x.rolemenuid));
            // top menus with state 1 only, pruned: T2 (none of it held) and T3 (state 0) gone
            var whole = UserDB.GetWholeRoleMenuByUserId(user.id).Where(x => menuIds.Contains(x.rolemenuid)).ToList();
            Assert.Equal(new[] { menuT }, whole.Select(x => x.rolemenuid));
            Assert.Equal(new[] { menuA }, ChildIds(whole[0]));
            Assert.Equal(new[] { menuA1 }, ChildIds(whole[0].rolemenuchildren[0]));
            // Gives the direct children unpruned, while the leaf A1 gives an empty list.
            Assert.Equal(new[] { menuA, menuB }, UserDB.GetSubRolwMenus(menuT).Select(x => x.rolemenuid));
            Assert.Empty(UserDB.GetSubRolwMenus(menuA1));
        }

        [Fact]
        public void RoleMenus_HeldSubmenuKeepsItsChildren_InactiveOrUnknownUserGetsNone()
        {
            var menuIds = AddMenuTree();
            var role = AddRole(menuIds[0] + "," + menuIds[1]);
            var user = AddUser(role.role_id);
            // Index 1 is A, which the role holds directly; the flat list leaves its children
            // empty.
            Assert.Empty(ChildIds(UserDB.GetRoleMenuByUserId(user.id)[1]));
            var topMenu = UserDB.GetWholeRoleMenuByUserId(user.id).Single(x => x.rolemenuid == menuIds[0]);
            Assert.Equal(new[] { menuIds[1] }, ChildIds(topMenu));
            Assert.Equal(new[] { menuIds[3], menuIds[4] }, ChildIds(topMenu.rolemenuchildren[0])); // the role holds A itself, so A stays whole
            // A user with status 0 gets no menus even though the role holds some.
            Assert.Empty(UserDB.GetRoleMenuByUserId(AddUser(role.role_id, 0).id));
            // An unknown user id gets none of this test's menus.
            Assert.DoesNotContain(UserDB.GetWholeRoleMenuByUserId(Ids.New()), x => menuIds.Contains(x.rolemenuid));
            Assert.Null(UserDB.GetARoleTab(Ids.New()));
            Assert.Null(UserDB.GetARoleMenu(Ids.New()));
        }
    }
}
