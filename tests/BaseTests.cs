/*
 * Integration tests for the generic BaseDB helpers and one gripper-coordinate lookup, run against
 * the database reached through BaseDB.GetInstance. Each test writes its own rows under an id from
 * Ids.New and filters on that id, so only its own rows are counted. Seed puts three experiments in
 * the table whose key order and status order differ. Because of that, the paging and top-N asserts
 * can tell a sort by status apart from plain key order.
 */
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
        // Statuses 3, 1, 2 for ids prefix1, prefix2, prefix3 (key order differs from status order).
        static string Seed()
        {
            var prefix = Ids.New();
            foreach (var (suffix, status) in new[] { (1, 3), (2, 1), (3, 2) })
            {
                ExperimentDB.Add(new ExperimentModel { Id = prefix + suffix, Status = status });
            }
            return prefix;
        }

        [Fact]
        public void J10_GripperCoordinates_LookupBySoftwareArmAndPosition()
        {
            string software = Ids.New(), otherSoftware = Ids.New();
            using (var db = BaseDB.GetInstance())
            {
                // Five rows: two exact copies of the key looked up, then one each that differs
                // only in arm, in position or in software.
                foreach (var (softwareId, arm, lattice) in new[] { (software, 1, "P1"), (software, 1, "P1"), (software, 2, "P1"), (software, 1, "P2"), (otherSoftware, 1, "P1") })
                {
                    db.Insertable(new GripperCoordinate { software_information_id = softwareId, device_arm_id = arm, lattice_num = lattice }).ExecuteCommand();
                }
            }
            var coordinates = GripperCoordinateDB.GetAGripperCoordinateFromdb(software, 1, "P1");
            // Two, not one: duplicate rows are both returned, and each near miss is left out.
            Assert.Equal(2, coordinates.Count);
            Assert.All(coordinates, g => Assert.Equal((software, 1, "P1"), (g.software_information_id, g.device_arm_id, g.lattice_num)));
        }

        [Fact]
        public void J24_Base_GetPageGetListAndCreateClassFile()
        {
            var prefix = Seed();
            // Status descending orders prefix1 (3), prefix3 (2), prefix2 (1). Page 2 of size 2
            // skips two rows and leaves prefix2, while Item2 still counts all three matches.
            var page = BaseDB.GetPage<ExperimentModel>(new Pagination { Current = 2, PageSize = 2 }, x => x.Id.Contains(prefix), x => x.Status, OrderByType.Desc);
            Assert.Equal(3, page.Item2);
            Assert.Equal(new[] { prefix + 2 }, page.Item1.Select(x => x.Id));
            page = BaseDB.GetPage<ExperimentModel>(new Pagination { Current = 1, PageSize = 2 }, x => x.Id.Contains(prefix));
            // Without an order, the page holds any two of the three rows, so only its size, its
            // rows' prefix and the total are checked.
            Assert.Equal((2, 3), (page.Item1.Count(x => x.Id.StartsWith(prefix)), page.Item2));
            // Ascending status gives prefix2, prefix3, prefix1, and top 2 keeps the first two.
            Assert.Equal(new[] { prefix + 2, prefix + 3 }, BaseDB.GetList<ExperimentModel>(2, x => x.Id.Contains(prefix), x => x.Status, OrderByType.Asc).Select(x => x.Id));
            // Top -1 returns every match rather than none.
            Assert.Equal(new[] { prefix + 1, prefix + 3, prefix + 2 }, BaseDB.GetList<ExperimentModel>(-1, x => x.Id.Contains(prefix), x => x.Status, OrderByType.Desc).Select(x => x.Id));
            // On Windows the second part is rooted, so Path.Combine returns it unchanged and the
            // current directory plays no part.
            var dir = Path.Combine(Directory.GetCurrentDirectory(), @"D:\Model\bak");
            try
            {
                BaseDB.CreateClassFile();
                // The server keeps table names lower-case (lower-case-table-names=1), so file and class names follow it.
                string FindFile(string name) => Directory.GetFiles(dir).Single(x => Path.GetFileName(x).Equals(name, StringComparison.OrdinalIgnoreCase));
                Assert.NotNull(FindFile("ErrorStateModel.cs"));
                var text = File.ReadAllText(FindFile("Labware.cs"));
                Assert.Contains("namespace FlowManage.Model.Model", text);
                Assert.Contains("public partial class labware : BaseModel", text, StringComparison.OrdinalIgnoreCase);
                Assert.Contains("string labware_name", text);
                Assert.Matches(@"double\s+labware_height", text);
            }
            finally
            {
                if (Directory.Exists(dir))
                {
                    // Removed together with its files whether or not the asserts pass, so
                    // generated files don't outlive the test.
                    Directory.Delete(dir, true);
                }
            }
        }

        [Fact]
        public void GetList_TopZeroGivesNone_NullOrderHonoursTopAndMinusOne()
        {
            var prefix = Seed();
            // Top 0 yields an empty list, so 0 is not read as "no limit" the way -1 is.
            Assert.Empty(BaseDB.GetList<ExperimentModel>(0, x => x.Id.Contains(prefix), x => x.Status, OrderByType.Asc));
            // A null order expression is accepted and the limit still applies.
            Assert.Equal(2, BaseDB.GetList<ExperimentModel>(2, x => x.Id.Contains(prefix), null, OrderByType.Asc).Count);
            Assert.Equal(3, BaseDB.GetList<ExperimentModel>(-1, x => x.Id.Contains(prefix), null, OrderByType.Asc).Count);
        }
    }
}
