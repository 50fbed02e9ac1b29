using System;
using System.Collections.Generic;
using System.Linq;
using DataEntity.Device;
using DataEntity.Page;
using DataRWDAL.Base;
using DataRWDAL.Device;
using HxEnum;
using Xunit;

namespace DataRWDAL.Tests
{
    public class DeviceTests
    {
        static readonly DateTime T0 = new DateTime(2030, 1, 1, 8, 0, 0);
        static Pagination Pg(int current, int size) => new Pagination { Current = current, PageSize = size };
        static DeviceConfigModel Cfg(string project, string name, int sec, int view = 1, int state = 1) =>
            new DeviceConfigModel { Id = Ids.New(), Name = name, ProjectId = project, ViewType = view, DisableState = state, CreateTime = T0.AddSeconds(sec), EquipmentImg = "img" };
        static DeviceConfigMethodModel M(string config, string name, int sec = 0) =>
            new DeviceConfigMethodModel { Id = Ids.New(), DeviceconfigId = config, ParameterName = name, CreateTime = T0.AddSeconds(sec) };
        static DeviceConfigMethodParametersModel Par(string config, string method, int type, string name, int sort, int sec) =>
            new DeviceConfigMethodParametersModel { Id = Ids.New(), DeviceconfigId = config, DeviceconfigMethodId = method, Type = type, ParameterName = name, Sort = sort, CreateTime = T0.AddSeconds(sec) };
        static IEnumerable<string> Sorted(IEnumerable<string> ids) => ids.OrderBy(x => x, StringComparer.Ordinal);

        [Fact]
        public void J3_DeviceConfigs_AddGetUpdateDeletePageAndProjectList()
        {
            string p = Ids.New();
            var c = Cfg(p, "cfg" + p, 0);
            Assert.Equal(1, DeviceConfigDB.Add(c));
            var got = DeviceConfigDB.GetInfodById(c.Id);
            Assert.Equal(("cfg" + p, p, 1, 1, T0, "img"), (got.Name, got.ProjectId, got.ViewType, got.DisableState, got.CreateTime, got.EquipmentImg));
            got.Name = "new" + p;
            Assert.Equal(1, DeviceConfigDB.Update(got));
            var page = DeviceConfigDB.GetPageData(Pg(1, 10), new DeviceConfigModel { Name = "new" + p });
            Assert.Equal(1, page.Item2);
            Assert.Equal(c.Id, page.Item1.Single().Id);
            Assert.Equal(new[] { c.Id }, DeviceConfigDB.GetDeviceConfigListByProjectId(p).Select(x => x.Id));
            Assert.Equal(1, DeviceConfigDB.DelById(new DeviceConfigModel { Id = c.Id }));
            Assert.Null(DeviceConfigDB.GetInfodById(c.Id));
        }

        [Fact]
        public void DeviceConfigPage_NameSubstringNewestFirstPagedAndEmptyNameMatchesAll()
        {
            string k = Ids.New();
            var rows = new[] { Cfg(k, "a" + k + "z", 0), Cfg(k, "b" + k, 2), Cfg(k, "c" + k, 1) };
            // ids in row order, so primary-key order is not the order asserted
            for (int i = 0; i < rows.Length; i++) { rows[i].Id = k + i; DeviceConfigDB.Add(rows[i]); }
            var p1 = DeviceConfigDB.GetPageData(Pg(1, 2), new DeviceConfigModel { Name = k });
            var p2 = DeviceConfigDB.GetPageData(Pg(2, 2), new DeviceConfigModel { Name = k });
            Assert.Equal((3, 3), (p1.Item2, p2.Item2));
            Assert.Equal(new[] { rows[1].Id, rows[2].Id, rows[0].Id }, p1.Item1.Concat(p2.Item1).Select(x => x.Id));
            var all = DeviceConfigDB.GetPageData(Pg(1, 100000), new DeviceConfigModel { Name = "" });
            Assert.Equal(all.Item1.Count, all.Item2);
            Assert.Subset(all.Item1.Select(x => x.Id).ToHashSet(), rows.Select(r => r.Id).ToHashSet());
        }

        [Fact]
        public void DeviceConfigProjectList_LeavesOutHiddenDisabledAndOtherProjects_NewestFirst()
        {
            string p = Ids.New();
            var rows = new[] { Cfg(p, "a", 0), Cfg(p, "b", 1), Cfg(p, "h", 2, view: 0), Cfg(p, "d", 3, state: 0), Cfg(Ids.New(), "o", 4) };
            for (int i = 0; i < rows.Length; i++) { rows[i].Id = p + i; DeviceConfigDB.Add(rows[i]); }
            Assert.Equal(new[] { rows[1].Id, rows[0].Id }, DeviceConfigDB.GetDeviceConfigListByProjectId(p).Select(x => x.Id));
        }

        [Fact]
        public void J4_DeviceInterfaces_AddGetUpdateDeletePageLookupAndLists()
        {
            string c = Ids.New();
            var m1 = M(c, "read");
            var m2 = M(c, "write", 1);
            (m1.Id, m2.Id) = (c + "1", c + "2");
            Assert.Equal(1, DeviceConfigMethodDB.Add(m1));
            DeviceConfigMethodDB.Add(m2);
            var got = DeviceConfigMethodDB.GetInfodById(m1.Id);
            Assert.Equal((c, "read", T0), (got.DeviceconfigId, got.ParameterName, got.CreateTime));
            got.ParameterName = "readAll";
            Assert.Equal(1, DeviceConfigMethodDB.Update(got));
            var page = DeviceConfigMethodDB.GetPageData(Pg(1, 10), new DeviceConfigMethodModel { DeviceconfigId = c });
            Assert.Equal(2, page.Item2);
            Assert.Equal(Sorted(new[] { m1.Id, m2.Id }), Sorted(page.Item1.Select(x => x.Id)));
            Assert.Equal(m1.Id, DeviceConfigMethodDB.GetInfo(c, "readAll").Single().Id);
            Assert.Equal(2, DeviceConfigMethodDB.GetListByDeviceconfigId(c).Count);
            var ids = DeviceConfigMethodDB.GetDeviceConfigMethodList().Select(x => x.Id).Where(x => x == m1.Id || x == m2.Id);
            Assert.Equal(new[] { m2.Id, m1.Id }, ids);
            Assert.Equal(1, DeviceConfigMethodDB.DelById(m1));
            Assert.Null(DeviceConfigMethodDB.GetInfodById(m1.Id));
        }

        [Fact]
        public void DeviceMethodPage_AlwaysFiltersConfigId_NameBySubstring_LookupByExactName()
        {
            string c = Ids.New();
            var rows = new[] { M(c, "xReadx"), M(c, "Read"), M(c, "other"), M(Ids.New(), "Read") };
            foreach (var r in rows) DeviceConfigMethodDB.Add(r);
            var named = DeviceConfigMethodDB.GetPageData(Pg(1, 10), new DeviceConfigMethodModel { DeviceconfigId = c, ParameterName = "Read" });
            Assert.Equal(2, named.Item2);
            Assert.Equal(Sorted(new[] { rows[0].Id, rows[1].Id }), Sorted(named.Item1.Select(x => x.Id)));
            var first = DeviceConfigMethodDB.GetPageData(Pg(1, 2), new DeviceConfigMethodModel { DeviceconfigId = c, ParameterName = "" });
            Assert.Equal((3, 2), (first.Item2, first.Item1.Count));
            Assert.All(first.Item1, x => Assert.Equal(c, x.DeviceconfigId));
            // same name under another config and a name holding it: exact match within the config only
            Assert.Equal(rows[1].Id, DeviceConfigMethodDB.GetInfo(c, "Read").Single().Id);
        }

        [Fact]
        public void J5_InterfaceParameters_AddGetUpdateDeletePageLookupAndLists()
        {
            string c = Ids.New(), m = Ids.New();
            var a = Par(c, m, 1, "speed", 1, 0);
            var b = Par(c, m, 2, "state", 2, 1);
            (a.Id, b.Id) = (m + "2", m + "1");
            Assert.Equal(1, DeviceConfigMethodParametersDB.Add(a));
            DeviceConfigMethodParametersDB.Add(b);
            var got = DeviceConfigMethodParametersDB.GetInfodById(a.Id);
            Assert.Equal((c, m, 1, "speed", 1, T0), (got.DeviceconfigId, got.DeviceconfigMethodId, got.Type, got.ParameterName, got.Sort, got.CreateTime));
            got.ParameterName = "rate";
            got.Sort = 3;
            Assert.Equal(1, DeviceConfigMethodParametersDB.Update(got));
            var page = DeviceConfigMethodParametersDB.GetPageData(Pg(1, 10), new DeviceConfigMethodParametersModel { DeviceconfigMethodId = m });
            Assert.Equal(2, page.Item2);
            Assert.Equal(new[] { b.Id, a.Id }, page.Item1.Select(x => x.Id));
            Assert.Equal(a.Id, DeviceConfigMethodParametersDB.GetInfo(c, m, 1, "rate").Single().Id);
            Assert.Empty(DeviceConfigMethodParametersDB.GetInfo(c, m, 2, "rate"));
            Assert.Equal(new[] { a.Id, b.Id }, DeviceConfigMethodParametersDB.GetInfoByDeviceconfigMethodId(m).Select(x => x.Id));
            Assert.Equal(new[] { b.Id }, DeviceConfigMethodParametersDB.GetInfoByDeviceconfigMethodId(m, ParameterTypeEnum.Output).Select(x => x.Id));
            var all = DeviceConfigMethodParametersDB.GetDeviceConfigMethodParametersList().Select(x => x.Id).ToList();
            Assert.Subset(all.ToHashSet(), new HashSet<string> { a.Id, b.Id });
            Assert.Equal(Sorted(all), all);
            Assert.Equal(1, DeviceConfigMethodParametersDB.DelById(new DeviceConfigMethodParametersModel { Id = a.Id }));
            Assert.Null(DeviceConfigMethodParametersDB.GetInfodById(a.Id));
        }

        [Fact]
        public void ParameterPage_FiltersMethodAndNameSubstring_OrdersBySort_TypeListPicksOnlyThatType()
        {
            string c = Ids.New(), m = Ids.New();
            var rows = new[] { Par(c, m, 1, "inA", 3, 0), Par(c, m, 1, "inB", 1, 1), Par(c, m, 2, "outC", 2, 2), Par(c, Ids.New(), 1, "inD", 0, 3) };
            for (int i = 0; i < rows.Length; i++) { rows[i].Id = m + i; DeviceConfigMethodParametersDB.Add(rows[i]); }
            var p1 = DeviceConfigMethodParametersDB.GetPageData(Pg(1, 2), new DeviceConfigMethodParametersModel { DeviceconfigMethodId = m });
            var p2 = DeviceConfigMethodParametersDB.GetPageData(Pg(2, 2), new DeviceConfigMethodParametersModel { DeviceconfigMethodId = m });
            Assert.Equal((3, 3), (p1.Item2, p2.Item2));
            Assert.Equal(new[] { rows[1].Id, rows[2].Id, rows[0].Id }, p1.Item1.Concat(p2.Item1).Select(x => x.Id));
            var named = DeviceConfigMethodParametersDB.GetPageData(Pg(1, 10), new DeviceConfigMethodParametersModel { DeviceconfigMethodId = m, ParameterName = "in" });
            Assert.Equal(new[] { rows[1].Id, rows[0].Id }, named.Item1.Select(x => x.Id));
            Assert.Equal(new[] { rows[0].Id, rows[1].Id }, DeviceConfigMethodParametersDB.GetInfoByDeviceconfigMethodId(m, ParameterTypeEnum.Input).Select(x => x.Id));
            Assert.Empty(DeviceConfigMethodParametersDB.GetInfoByDeviceconfigMethodId(m, ParameterTypeEnum.Hold));
        }

        [Fact]
        public void J6_PointsTypesPositions_ByProjectAndId()
        {
            string p = Ids.New(), q = Ids.New();
            var pts = new List<DeviceConfigPointModel> { new DeviceConfigPointModel { Id = p + "1", ProjectId = p, PointName = "b" },
                new DeviceConfigPointModel { Id = p + "2", ProjectId = p, PointName = "a" }, new DeviceConfigPointModel { Id = Ids.New(), ProjectId = q, PointName = "c" } };
            var types = new List<DeviceConfigTypeModel> { new DeviceConfigTypeModel { Id = Ids.New(), ProjectId = p },
                new DeviceConfigTypeModel { Id = Ids.New(), ProjectId = p }, new DeviceConfigTypeModel { Id = Ids.New(), ProjectId = q } };
            using (var db = BaseDB.GetInstance())
            {
                db.Insertable(pts).ExecuteCommand();
                db.Insertable(types).ExecuteCommand();
            }
            Assert.Equal(new[] { pts[1].Id, pts[0].Id }, DeviceConfigPointDB.GetDevicePointByProjectId(p).Select(x => x.Id));
            Assert.Equal("b", DeviceConfigPointDB.GetDevicePointById(pts[0].Id).PointName);
            Assert.Null(DeviceConfigPointDB.GetDevicePointById(Ids.New()));
            Assert.Equal(Sorted(new[] { types[0].Id, types[1].Id }), Sorted(DeviceConfigTypeDB.GetAlllList(p).Select(x => x.Id)));
            Assert.Equal(p, DeviceConfigTypeDB.GetInfodById(types[0].Id).ProjectId);
            Assert.Null(DeviceConfigTypeDB.GetInfodById(Ids.New()));
            var z = new DevicePositionModel { Id = p + "1", ProjectId = p, Name = "z" };
            var y = new DevicePositionModel { Id = p + "2", ProjectId = p, Name = "y" };
            Assert.Equal(1, DevicePositionDB.Add(z));
            DevicePositionDB.Add(y);
            Assert.Equal(new[] { y.Id, z.Id }, DevicePositionDB.GetInfoALL(p).Select(x => x.Id));
            Assert.Null(DevicePositionDB.GetInfodById(q, z.Id));
            z.Name = "x";
            Assert.Equal(1, DevicePositionDB.Update(z));
            Assert.Equal("x", DevicePositionDB.GetInfodById(p, z.Id).Name);
        }
    }
}
