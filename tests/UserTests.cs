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
        static RoleTab Role(string menus = "")
        {
            var r = new RoleTab { role_id = Ids.New(), name = "r" + Ids.New(), menu_id = menus };
            using (var db = BaseDB.GetInstance()) db.Insertable(r).ExecuteCommand();
            return r;
        }

        static UserInfo User(string role, int status = 1, string phone = "")
        {
            var u = new UserInfo { id = Ids.New(), authority = role, status = status, username = "u" + Ids.New(), userpwd = "pw", phone = phone };
            Assert.Equal(1, UserDB.AddUserIntodb(u));
            return u;
        }

        // T(0)->A(1)->{A1,A2}, T->B; T2(0)->C; T3 top level but state 0. Returns T,A,B,A1,A2,T2,C,T3.
        static string[] Tree()
        {
            var m = Enumerable.Range(0, 8).Select(_ => Ids.New()).ToArray();
            var rows = new[] { (m[1] + "," + m[2], 0, 1), (m[3] + "," + m[4], 1, 1), ("", 1, 1), ("", 2, 1), ("", 2, 1), (m[6], 0, 1), ("", 1, 1), ("", 0, 0) };
            using (var db = BaseDB.GetInstance())
                db.Insertable(rows.Select((x, i) => new MenuTab { menu_id = m[i], name = "n" + m[i], children_id = x.Item1, level = x.Item2, state = x.Item3 }).ToList()).ExecuteCommand();
            return m;
        }

        static string[] Ch(RoleMenu m) => m.rolemenuchildren.Select(x => x.rolemenuid).ToArray();

        [Fact]
        public void J22_Users_ExistGetAddUpdateSoftDeleteListAndRoles()
        {
            var r = Role();
            var u = User(r.role_id);
            Assert.True(UserDB.isExistUserByUserInfo(u.username));
            Assert.True(UserDB.isExistUserByUserInfo(u.username, "pw"));
            Assert.False(UserDB.isExistUserByUserInfo(u.username, "bad"));
            Assert.Equal(u.id, UserDB.GetUserInfByUserName(u.username).id);
            var got = UserDB.GetUserInfByUserId(u.id);
            got.phone = "123";
            Assert.Equal(1, UserDB.UpdateUserIntodb(got));
            var all = UserDB.GetAllUserInfo().Single(x => x.id == u.id);
            Assert.Equal((u.username, "123", r.role_id, r.name, 1), (all.username, all.phone, all.authority, all.authorityname, all.status));
            r.name = "n" + r.role_id;
            Assert.Equal(1, UserDB.UpdateRoleIntodb(r));
            Assert.Equal(r.name, UserDB.GetRoles().Single(x => x.role_id == r.role_id).name);
            Assert.True(UserDB.DelUserById(u.id));
            Assert.Null(UserDB.GetUserInfByUserId(u.id));
            Assert.Null(UserDB.GetUserInfByUserName(u.username));
            Assert.False(UserDB.isExistUserByUserInfo(u.username));
            Assert.False(UserDB.isExistUserByUserInfo(u.username, "pw"));
            Assert.Equal(0, UserDB.GetAllUserInfo().Single(x => x.id == u.id).status); // soft delete
        }

        [Fact]
        public void UserSearch_FiltersByRoleStatePhoneAndName()
        {
            var r = Role();
            string k = Ids.New();
            var a = User(r.role_id, 1, "555" + k); var b = User(r.role_id, 0); var c = User(Role().role_id, 1, "9" + k);
            string[] mine = { a.id, b.id, c.id };
            IEnumerable<string> S(string name, string phone, string state, string role) => UserDB.Search(name, phone, state, role).Select(x => x.id).Where(mine.Contains);
            Assert.Equivalent(mine, S("", "", "", ""), true);
            Assert.Equivalent(new[] { a.id, b.id }, S("", "", "", r.role_id), true);
            Assert.Equal(new[] { b.id }, S("", "", "0", r.role_id));
            Assert.Equal(new[] { a.id }, S("", "5" + k, "", ""));
            Assert.Equal(new[] { a.id }, S(a.username.Substring(3), "", "", ""));
            Assert.Empty(S(a.username.Substring(3), "", "0", ""));
        }

        [Fact]
        public void J23_RoleMenus_TreeRealAndWholeMenus()
        {
            var m = Tree();
            string T = m[0], A = m[1], B = m[2], A1 = m[3], A2 = m[4];
            var r = Role(string.Join(",", T, A1, m[7]));
            var u = User(r.role_id);
            Assert.Equal(r.menu_id, UserDB.GetARoleTab(r.role_id).menu_id);
            Assert.Subset(UserDB.GetAllMenuTab().Select(x => x.menu_id).ToHashSet(), m.ToHashSet());
            var full = UserDB.GetARoleMenu(T);
            Assert.Equal(new[] { A, B }, Ch(full));
            Assert.Equal(new[] { A1, A2 }, Ch(full.rolemenuchildren[0]));
            // A is not the role's, but kept as the parent of its A1; B and A2 dropped
            var real = UserDB.GetARoleRealMenu(T, r.menu_id);
            Assert.Equal(new[] { A }, Ch(real));
            Assert.Equal(new[] { A1 }, Ch(real.rolemenuchildren[0]));
            Assert.Equal(new[] { T, A1, m[7] }, UserDB.GetRoleMenuByUserId(u.id).Select(x => x.rolemenuid));
            // top menus with state 1 only, pruned: T2 (none of it held) and T3 (state 0) gone
            var whole = UserDB.GetWholeRoleMenuByUserId(u.id).Where(x => m.Contains(x.rolemenuid)).ToList();
            Assert.Equal(new[] { T }, whole.Select(x => x.rolemenuid));
            Assert.Equal(new[] { A }, Ch(whole[0]));
            Assert.Equal(new[] { A1 }, Ch(whole[0].rolemenuchildren[0]));
            Assert.Equal(new[] { A, B }, UserDB.GetSubRolwMenus(T).Select(x => x.rolemenuid));
            Assert.Empty(UserDB.GetSubRolwMenus(A1));
        }

        [Fact]
        public void RoleMenus_HeldSubmenuKeepsItsChildren_InactiveOrUnknownUserGetsNone()
        {
            var m = Tree();
            var r = Role(m[0] + "," + m[1]);
            var u = User(r.role_id);
            Assert.Empty(Ch(UserDB.GetRoleMenuByUserId(u.id)[1]));
            var t = UserDB.GetWholeRoleMenuByUserId(u.id).Single(x => x.rolemenuid == m[0]);
            Assert.Equal(new[] { m[1] }, Ch(t));
            Assert.Equal(new[] { m[3], m[4] }, Ch(t.rolemenuchildren[0])); // the role holds A itself, so A stays whole
            Assert.Empty(UserDB.GetRoleMenuByUserId(User(r.role_id, 0).id));
            Assert.DoesNotContain(UserDB.GetWholeRoleMenuByUserId(Ids.New()), x => m.Contains(x.rolemenuid));
            Assert.Null(UserDB.GetARoleTab(Ids.New()));
            Assert.Null(UserDB.GetARoleMenu(Ids.New()));
        }
    }
}
