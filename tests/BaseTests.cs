using System;
using System.IO;
using System.Linq;
using DataEntity;
using DataEntity.Page;
using DataRWDAL.Base;
using LandaRa.XDAL;
using SqlSugar;
using Xunit;

namespace DataRWDAL.Tests
{
    public class BaseTests
    {
        // Statuses 3, 1, 2 for ids p1, p2, p3 (key order differs from status order).
        static string Seed()
        {
            var p = Ids.New();
            foreach (var (i, s) in new[] { (1, 3), (2, 1), (3, 2) })
                ExperimentDB.Add(new ExperimentModel { Id = p + i, Status = s });
            return p;
        }

        [Fact]
        public void J10_GripperCoordinates_LookupBySoftwareArmAndPosition()
        {
            string s = Ids.New(), s2 = Ids.New();
            using (var db = BaseDB.GetInstance())
                foreach (var (sw, a, n) in new[] { (s, 1, "P1"), (s, 1, "P1"), (s, 2, "P1"), (s, 1, "P2"), (s2, 1, "P1") })
                    db.Insertable(new GripperCoordinate { software_information_id = sw, device_arm_id = a, lattice_num = n }).ExecuteCommand();
            var l = GripperCoordinateDB.GetAGripperCoordinateFromdb(s, 1, "P1");
            Assert.Equal(2, l.Count);
            Assert.All(l, g => Assert.Equal((s, 1, "P1"), (g.software_information_id, g.device_arm_id, g.lattice_num)));
        }

        [Fact]
        public void J24_Base_GetPageGetListAndCreateClassFile()
        {
            var p = Seed();
            var pg = BaseDB.GetPage<ExperimentModel>(new Pagination { Current = 2, PageSize = 2 }, x => x.Id.Contains(p), x => x.Status, OrderByType.Desc);
            Assert.Equal(3, pg.Item2);
            Assert.Equal(new[] { p + 2 }, pg.Item1.Select(x => x.Id));
            pg = BaseDB.GetPage<ExperimentModel>(new Pagination { Current = 1, PageSize = 2 }, x => x.Id.Contains(p));
            Assert.Equal((2, 3), (pg.Item1.Count(x => x.Id.StartsWith(p)), pg.Item2));
            Assert.Equal(new[] { p + 2, p + 3 }, BaseDB.GetList<ExperimentModel>(2, x => x.Id.Contains(p), x => x.Status, OrderByType.Asc).Select(x => x.Id));
            Assert.Equal(new[] { p + 1, p + 3, p + 2 }, BaseDB.GetList<ExperimentModel>(-1, x => x.Id.Contains(p), x => x.Status, OrderByType.Desc).Select(x => x.Id));
            var dir = Path.Combine(Directory.GetCurrentDirectory(), @"D:\Model\bak");
            try
            {
                BaseDB.CreateClassFile();
                // The server keeps table names lower-case (lower-case-table-names=1), so file and class names follow it.
                string F(string n) => Directory.GetFiles(dir).Single(x => Path.GetFileName(x).Equals(n, StringComparison.OrdinalIgnoreCase));
                Assert.NotNull(F("ErrorStateModel.cs"));
                var t = File.ReadAllText(F("Labware.cs"));
                Assert.Contains("namespace FlowManage.Model.Model", t);
                Assert.Contains("public partial class labware : BaseModel", t, StringComparison.OrdinalIgnoreCase);
                Assert.Contains("string labware_name", t);
                Assert.Matches(@"double\s+labware_height", t);
            }
            finally { if (Directory.Exists(dir)) Directory.Delete(dir, true); }
        }

        [Fact]
        public void GetList_TopZeroGivesNone_NullOrderHonoursTopAndMinusOne()
        {
            var p = Seed();
            Assert.Empty(BaseDB.GetList<ExperimentModel>(0, x => x.Id.Contains(p), x => x.Status, OrderByType.Asc));
            Assert.Equal(2, BaseDB.GetList<ExperimentModel>(2, x => x.Id.Contains(p), null, OrderByType.Asc).Count);
            Assert.Equal(3, BaseDB.GetList<ExperimentModel>(-1, x => x.Id.Contains(p), null, OrderByType.Asc).Count);
        }
    }
}
