/*
 * Tests for the device configuration tables: configs, their interface methods, method parameters,
 * points, types and positions. The builders stamp each row with a fixed base time plus a number of
 * seconds. Several tests replace the id with one whose key order differs from the time order or
 * the sort order, so an assert on row order shows which column the query sorts by. Page results
 * are read as a tuple of rows (Item1) and total count (Item2). Lists whose order the query doesn't
 * fix are compared after an ordinal sort.
 */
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
        /// <summary>
        /// A fixed time keeps CreateTime exact for equality checks, and the seconds added to it set
        /// the creation order.
        /// </summary>
        static readonly DateTime BaseTime = new DateTime(2030, 1, 1, 8, 0, 0);
        static Pagination Paging(int current, int size) => new Pagination { Current = current, PageSize = size };
        /// <summary>
        /// view and state default to 1, the values a config needs to appear in its project's list.
        /// </summary>
        static DeviceConfigModel NewConfig(string project, string name, int seconds, int view = 1, int state = 1) =>
            new DeviceConfigModel { Id = Ids.New(), Name = name, ProjectId = project, ViewType = view, DisableState = state, CreateTime = BaseTime.AddSeconds(seconds), EquipmentImg = "img" };
        static DeviceConfigMethodModel NewMethod(string config, string name, int seconds = 0) =>
            new DeviceConfigMethodModel { Id = Ids.New(), DeviceconfigId = config, ParameterName = name, CreateTime = BaseTime.AddSeconds(seconds) };
        static DeviceConfigMethodParametersModel NewParameter(string config, string method, int type, string name, int sort, int seconds) =>
            new DeviceConfigMethodParametersModel { Id = Ids.New(), DeviceconfigId = config, DeviceconfigMethodId = method, Type = type, ParameterName = name, Sort = sort, CreateTime = BaseTime.AddSeconds(seconds) };
        /// <summary>
        /// Ordinal sort of ids, used to compare sets whose returned order isn't fixed.
        /// </summary>
        static IEnumerable<string> Sorted(IEnumerable<string> ids) => ids.OrderBy(x => x, StringComparer.Ordinal);

        [Fact]
        public void J3_DeviceConfigs_AddGetUpdateDeletePageAndProjectList()
        {
            string project = Ids.New();
            var config = NewConfig(project, "cfg" + project, 0);
            Assert.Equal(1, DeviceConfigDB.Add(config));
            var got = DeviceConfigDB.GetInfodById(config.Id);
            // The row read back must carry every field written, CreateTime included.
            Assert.Equal(("cfg" + project, project, 1, 1, BaseTime, "img"), (got.Name, got.ProjectId, got.ViewType, got.DisableState, got.CreateTime, got.EquipmentImg));
            got.Name = "new" + project;
            Assert.Equal(1, DeviceConfigDB.Update(got));
            // Filtering on the new name finds this row, so Update changed it in place rather than
            // adding another.
            var page = DeviceConfigDB.GetPageData(Paging(1, 10), new DeviceConfigModel { Name = "new" + project });
            Assert.Equal(1, page.Item2);
            Assert.Equal(config.Id, page.Item1.Single().Id);
            Assert.Equal(new[] { config.Id }, DeviceConfigDB.GetDeviceConfigListByProjectId(project).Select(x => x.Id));
            // DelById needs only the Id on the model passed in, and returns 1 for the one row
            // removed.
            Assert.Equal(1, DeviceConfigDB.DelById(new DeviceConfigModel { Id = config.Id }));
            Assert.Null(DeviceConfigDB.GetInfodById(config.Id));
        }

        [Fact]
        public void DeviceConfigPage_NameSubstringNewestFirstPagedAndEmptyNameMatchesAll()
        {
            string key = Ids.New();
            // Creation order by seconds is a at 0, c at 1, b at 2; every name holds key, one of
            // them in the middle.
            var rows = new[] { NewConfig(key, "a" + key + "z", 0), NewConfig(key, "b" + key, 2), NewConfig(key, "c" + key, 1) };
            // ids in row order, so primary-key order is not the order asserted
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i].Id = key + i;
                DeviceConfigDB.Add(rows[i]);
            }
            // Pages of 2, newest first: page 1 holds b (key1) and c (key2), and page 2 holds a
            // (key0); both pages report the total 3.
            var firstPage = DeviceConfigDB.GetPageData(Paging(1, 2), new DeviceConfigModel { Name = key });
            var secondPage = DeviceConfigDB.GetPageData(Paging(2, 2), new DeviceConfigModel { Name = key });
            Assert.Equal((3, 3), (firstPage.Item2, secondPage.Item2));
            Assert.Equal(new[] { rows[1].Id, rows[2].Id, rows[0].Id }, firstPage.Item1.Concat(secondPage.Item1).Select(x => x.Id));
            // An empty name adds no filter, and a page this large returns every row, so the row
            // count equals the total.
            var all = DeviceConfigDB.GetPageData(Paging(1, 100000), new DeviceConfigModel { Name = "" });
            Assert.Equal(all.Item1.Count, all.Item2);
            // xUnit's Subset takes the superset first, so the three seeded ids must be among all
            // the rows.
            Assert.Subset(all.Item1.Select(x => x.Id).ToHashSet(), rows.Select(r => r.Id).ToHashSet());
        }

        [Fact]
        public void DeviceConfigProjectList_LeavesOutHiddenDisabledAndOtherProjects_NewestFirst()
        {
            string project = Ids.New();
            // Only a and b qualify: h has ViewType 0, d has DisableState 0, and o belongs to
            // another project.
            var rows = new[] { NewConfig(project, "a", 0), NewConfig(project, "b", 1), NewConfig(project, "h", 2, view: 0), NewConfig(project, "d", 3, state: 0), NewConfig(Ids.New(), "o", 4) };
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i].Id = project + i;
                DeviceConfigDB.Add(rows[i]);
            }
            // Newest first, so b (1 s) comes before a (0 s).
            Assert.Equal(new[] { rows[1].Id, rows[0].Id }, DeviceConfigDB.GetDeviceConfigListByProjectId(project).Select(x => x.Id));
        }

        [Fact]
        public void J4_DeviceInterfaces_AddGetUpdateDeletePageLookupAndLists()
        {
            string config = Ids.New();
            var readMethod = NewMethod(config, "read");
            var writeMethod = NewMethod(config, "write", 1);
            (readMethod.Id, writeMethod.Id) = (config + "1", config + "2");
            Assert.Equal(1, DeviceConfigMethodDB.Add(readMethod));
            DeviceConfigMethodDB.Add(writeMethod);
            var got = DeviceConfigMethodDB.GetInfodById(readMethod.Id);
            Assert.Equal((config, "read", BaseTime), (got.DeviceconfigId, got.ParameterName, got.CreateTime));
            got.ParameterName = "readAll";
            Assert.Equal(1, DeviceConfigMethodDB.Update(got));
            var page = DeviceConfigMethodDB.GetPageData(Paging(1, 10), new DeviceConfigMethodModel { DeviceconfigId = config });
            Assert.Equal(2, page.Item2);
            // Page order isn't asserted here, only membership and the total of 2.
            Assert.Equal(Sorted(new[] { readMethod.Id, writeMethod.Id }), Sorted(page.Item1.Select(x => x.Id)));
            // GetInfo finds the method by its config and its updated name.
            Assert.Equal(readMethod.Id, DeviceConfigMethodDB.GetInfo(config, "readAll").Single().Id);
            Assert.Equal(2, DeviceConfigMethodDB.GetListByDeviceconfigId(config).Count);
            var ids = DeviceConfigMethodDB.GetDeviceConfigMethodList().Select(x => x.Id).Where(x => x == readMethod.Id || x == writeMethod.Id);
            // write is newer and has the higher id, and it comes before read; a newest-first order
            // and a descending-id order both give this.
            Assert.Equal(new[] { writeMethod.Id, readMethod.Id }, ids);
            Assert.Equal(1, DeviceConfigMethodDB.DelById(readMethod));
            Assert.Null(DeviceConfigMethodDB.GetInfodById(readMethod.Id));
        }

        [Fact]
        public void DeviceMethodPage_AlwaysFiltersConfigId_NameBySubstring_LookupByExactName()
        {
            string config = Ids.New();
            // xReadx holds Read inside it, Read matches exactly, other matches neither, and the
            // last Read sits under another config.
            var rows = new[] { NewMethod(config, "xReadx"), NewMethod(config, "Read"), NewMethod(config, "other"), NewMethod(Ids.New(), "Read") };
            foreach (var row in rows)
            {
                DeviceConfigMethodDB.Add(row);
            }
            var named = DeviceConfigMethodDB.GetPageData(Paging(1, 10), new DeviceConfigMethodModel { DeviceconfigId = config, ParameterName = "Read" });
            // The name filter matches by substring but stays inside the config: it finds xReadx
            // and Read, not the other config's Read.
            Assert.Equal(2, named.Item2);
            Assert.Equal(Sorted(new[] { rows[0].Id, rows[1].Id }), Sorted(named.Item1.Select(x => x.Id)));
            var first = DeviceConfigMethodDB.GetPageData(Paging(1, 2), new DeviceConfigMethodModel { DeviceconfigId = config, ParameterName = "" });
            // An empty name drops only the name filter: the total is 3 for this config, while a
            // page of 2 returns 2 rows.
            Assert.Equal((3, 2), (first.Item2, first.Item1.Count));
            Assert.All(first.Item1, x => Assert.Equal(config, x.DeviceconfigId));
            // same name under another config and a name holding it: exact match within the config only
            Assert.Equal(rows[1].Id, DeviceConfigMethodDB.GetInfo(config, "Read").Single().Id);
        }

        [Fact]
        public void J5_InterfaceParameters_AddGetUpdateDeletePageLookupAndLists()
        {
            string config = Ids.New(), method = Ids.New();
            var input = NewParameter(config, method, 1, "speed", 1, 0);
            var output = NewParameter(config, method, 2, "state", 2, 1);
            (input.Id, output.Id) = (method + "2", method + "1");
            Assert.Equal(1, DeviceConfigMethodParametersDB.Add(input));
            DeviceConfigMethodParametersDB.Add(output);
            var got = DeviceConfigMethodParametersDB.GetInfodById(input.Id);
            Assert.Equal((config, method, 1, "speed", 1, BaseTime), (got.DeviceconfigId, got.DeviceconfigMethodId, got.Type, got.ParameterName, got.Sort, got.CreateTime));
            got.ParameterName = "rate";
            got.Sort = 3;
            // Input's Sort is now 3 against output's 2, the opposite of their creation order.
            Assert.Equal(1, DeviceConfigMethodParametersDB.Update(got));
            var page = DeviceConfigMethodParametersDB.GetPageData(Paging(1, 10), new DeviceConfigMethodParametersModel { DeviceconfigMethodId = method });
            Assert.Equal(2, page.Item2);
            // Paged by Sort ascending: output (2), then input (3).
            Assert.Equal(new[] { output.Id, input.Id }, page.Item1.Select(x => x.Id));
            Assert.Equal(input.Id, DeviceConfigMethodParametersDB.GetInfo(config, method, 1, "rate").Single().Id);
            // The same config, method and name with type 2 finds nothing, so type is part of the
            // match.
            Assert.Empty(DeviceConfigMethodParametersDB.GetInfo(config, method, 2, "rate"));
            // Without a type the list follows creation time: input (0 s) comes before output (1
            // s), although input's Sort and id are both higher.
            Assert.Equal(new[] { input.Id, output.Id }, DeviceConfigMethodParametersDB.GetInfoByDeviceconfigMethodId(method).Select(x => x.Id));
            // Output picks only the row of type 2.
            Assert.Equal(new[] { output.Id }, DeviceConfigMethodParametersDB.GetInfoByDeviceconfigMethodId(method, ParameterTypeEnum.Output).Select(x => x.Id));
            var all = DeviceConfigMethodParametersDB.GetDeviceConfigMethodParametersList().Select(x => x.Id).ToList();
            Assert.Subset(all.ToHashSet(), new HashSet<string> { input.Id, output.Id });
            // The full list comes back in ordinal id order.
            Assert.Equal(Sorted(all), all);
            Assert.Equal(1, DeviceConfigMethodParametersDB.DelById(new DeviceConfigMethodParametersModel { Id = input.Id }));
            Assert.Null(DeviceConfigMethodParametersDB.GetInfodById(input.Id));
        }

        [Fact]
        public void ParameterPage_FiltersMethodAndNameSubstring_OrdersBySort_TypeListPicksOnlyThatType()
        {
            string config = Ids.New(), method = Ids.New();
            // Sort values are 3, 1, 2 for inA, inB, outC under the method; inD sits under another
            // method and must never appear.
            var rows = new[] { NewParameter(config, method, 1, "inA", 3, 0), NewParameter(config, method, 1, "inB", 1, 1), NewParameter(config, method, 2, "outC", 2, 2), NewParameter(config, Ids.New(), 1, "inD", 0, 3) };
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i].Id = method + i;
                DeviceConfigMethodParametersDB.Add(rows[i]);
            }
            var firstPage = DeviceConfigMethodParametersDB.GetPageData(Paging(1, 2), new DeviceConfigMethodParametersModel { DeviceconfigMethodId = method });
            var secondPage = DeviceConfigMethodParametersDB.GetPageData(Paging(2, 2), new DeviceConfigMethodParametersModel { DeviceconfigMethodId = method });
            Assert.Equal((3, 3), (firstPage.Item2, secondPage.Item2));
            // Ordered by Sort: inB (1), outC (2), inA (3). Id order (method0 to method2) and time
            // order (0 to 2 s) would both give a different sequence, so only a Sort order passes.
            Assert.Equal(new[] { rows[1].Id, rows[2].Id, rows[0].Id }, firstPage.Item1.Concat(secondPage.Item1).Select(x => x.Id));
            var named = DeviceConfigMethodParametersDB.GetPageData(Paging(1, 10), new DeviceConfigMethodParametersModel { DeviceconfigMethodId = method, ParameterName = "in" });
            // The substring "in" keeps inA and inB, still in Sort order.
            Assert.Equal(new[] { rows[1].Id, rows[0].Id }, named.Item1.Select(x => x.Id));
            // The Input list goes by time, not by Sort: inA (0 s) comes before inB (1 s), and outC
            // is left out.
            Assert.Equal(new[] { rows[0].Id, rows[1].Id }, DeviceConfigMethodParametersDB.GetInfoByDeviceconfigMethodId(method, ParameterTypeEnum.Input).Select(x => x.Id));
            // None of these rows has the Hold type, so the result is an empty list rather than
            // null.
            Assert.Empty(DeviceConfigMethodParametersDB.GetInfoByDeviceconfigMethodId(method, ParameterTypeEnum.Hold));
        }

        [Fact]
        public void J6_PointsTypesPositions_ByProjectAndId()
        {
            string project = Ids.New(), otherProject = Ids.New();
            // Point b gets id project1 and point a gets project2, so name order and id order point
            // opposite ways.
            var points = new List<DeviceConfigPointModel> { new DeviceConfigPointModel { Id = project + "1", ProjectId = project, PointName = "b" },
                new DeviceConfigPointModel { Id = project + "2", ProjectId = project, PointName = "a" }, new DeviceConfigPointModel { Id = Ids.New(), ProjectId = otherProject, PointName = "c" } };
            var types = new List<DeviceConfigTypeModel> { new DeviceConfigTypeModel { Id = Ids.New(), ProjectId = project },
                new DeviceConfigTypeModel { Id = Ids.New(), ProjectId = project }, new DeviceConfigTypeModel { Id = Ids.New(), ProjectId = otherProject } };
            using (var db = BaseDB.GetInstance())
            {
                db.Insertable(points).ExecuteCommand();
                db.Insertable(types).ExecuteCommand();
            }
            // a comes before b, which a name-ascending query and an id-descending query both give.
            Assert.Equal(new[] { points[1].Id, points[0].Id }, DeviceConfigPointDB.GetDevicePointByProjectId(project).Select(x => x.Id));
            Assert.Equal("b", DeviceConfigPointDB.GetDevicePointById(points[0].Id).PointName);
            Assert.Null(DeviceConfigPointDB.GetDevicePointById(Ids.New()));
            // Both of the project's types come back in any order; the other project's type does
            // not.
            Assert.Equal(Sorted(new[] { types[0].Id, types[1].Id }), Sorted(DeviceConfigTypeDB.GetAlllList(project).Select(x => x.Id)));
            Assert.Equal(project, DeviceConfigTypeDB.GetInfodById(types[0].Id).ProjectId);
            Assert.Null(DeviceConfigTypeDB.GetInfodById(Ids.New()));
            var firstPosition = new DevicePositionModel { Id = project + "1", ProjectId = project, Name = "z" };
            var secondPosition = new DevicePositionModel { Id = project + "2", ProjectId = project, Name = "y" };
            Assert.Equal(1, DevicePositionDB.Add(firstPosition));
            DevicePositionDB.Add(secondPosition);
            // y comes before z, which a name-ascending query and an id-descending query both give.
            Assert.Equal(new[] { secondPosition.Id, firstPosition.Id }, DevicePositionDB.GetInfoALL(project).Select(x => x.Id));
            // The lookup needs the matching project as well as the id, so the right id under
            // another project gives null.
            Assert.Null(DevicePositionDB.GetInfodById(otherProject, firstPosition.Id));
            firstPosition.Name = "x";
            Assert.Equal(1, DevicePositionDB.Update(firstPosition));
            // Update keeps the id and replaces the name.
            Assert.Equal("x", DevicePositionDB.GetInfodById(project, firstPosition.Id).Name);
        }
    }
}
