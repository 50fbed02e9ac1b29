/*
 * Tests for the colony catalogue reads: the colour, edge and shape lists, the fixed position
 * options, colony types and the duplicate-name check. Rows go in either directly through
 * BaseDB.GetInstance or through the BacteriaDB methods under test. They are then read back and
 * compared. Reads over shared tables pick out this test's ids before comparing, so rows already in
 * the database don't break the asserts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataRWDAL.Base;
using LandaRa.XDAL;
using Xunit;

namespace DataRWDAL.Tests
{
    public class CatalogueTests
    {
        /// <summary>
        /// Passes when both seeded ids are present and the whole list is ascending, which also puts
        /// firstId before firstId + 1.
        /// </summary>
        static void AssertInIdOrder(List<int> ids, int firstId)
        {
            Assert.Contains(firstId, ids);
            Assert.Contains(firstId + 1, ids);
            Assert.Equal(ids.OrderBy(i => i), ids);
        }

        [Fact]
        public void J1_ColonyCatalogue_ListsInIdOrderAndPositionOptions()
        {
            // Random.Next excludes its upper bound, so firstId is at most int.MaxValue - 2 and
            // firstId + 1 cannot overflow.
            int firstId = new Random().Next(1000000, int.MaxValue - 1);
            using (var db = BaseDB.GetInstance())
            {
                // higher id written first, so only the query's order puts firstId before firstId + 1
                db.Insertable(new List<BacteriaColor> { new BacteriaColor { bacteria_color_id = firstId + 1 }, new BacteriaColor { bacteria_color_id = firstId } }).ExecuteCommand();
                db.Insertable(new List<BacteriaEdge> { new BacteriaEdge { bacteria_edge_id = firstId + 1 }, new BacteriaEdge { bacteria_edge_id = firstId } }).ExecuteCommand();
                db.Insertable(new List<BacteriaShape> { new BacteriaShape { bacteria_shape_id = firstId + 1 }, new BacteriaShape { bacteria_shape_id = firstId } }).ExecuteCommand();
            }
            AssertInIdOrder(BacteriaColorDB.GetBacteriaColorList().Select(x => x.bacteria_color_id).ToList(), firstId);
            AssertInIdOrder(BacteriaEdgeDB.GetBacteriaEdgeList().Select(x => x.bacteria_edge_id).ToList(), firstId);
            AssertInIdOrder(BacteriaShapeDB.GetBacteriaShapeList().Select(x => x.bacteria_shape_id).ToList(), firstId);
            var positions = BacteriaDB.GetBacteriaPositionListFromdb();
            // The options are compared in full, so this list must be exactly these two entries
            // whatever the tables hold.
            Assert.Equal(new[] { "1", "2" }, positions.Select(p => p.dropdown_id));
            Assert.Equal(new[] { "距离皿底距离", "菌表面距离" }, positions.Select(p => p.dropdown_name));
        }

        [Fact]
        public void J2_ColonyTypes_AddGetUpdateAndListByDefaultFlag()
        {
            string defaultId = Ids.New(), customId = Ids.New(), inactiveId = Ids.New();
            // Three types: active default, active custom and inactive default, each with its own
            // id and a name built from that id.
            Assert.Equal(1, BacteriaDB.AddBacteriaIntodb(new Bacteria { bacteria_id = defaultId, bacteria_name = "n" + defaultId, bacteria_status = 1, is_default_type = 1 }));
            BacteriaDB.AddBacteriaIntodb(new Bacteria { bacteria_id = customId, bacteria_name = "n" + customId, bacteria_status = 1, is_default_type = 0 });
            BacteriaDB.AddBacteriaIntodb(new Bacteria { bacteria_id = inactiveId, bacteria_name = "n" + inactiveId, bacteria_status = 0, is_default_type = 1 });
            var got = BacteriaDB.GetABacteriaFromdb(defaultId);
            Assert.Equal(("n" + defaultId, 1, 1), (got.bacteria_name, got.bacteria_status, got.is_default_type));
            got.bacteria_name = "m" + defaultId;
            Assert.Equal(1, BacteriaDB.UpdateBacteriaIntodb(got));
            Assert.Equal("m" + defaultId, BacteriaDB.GetABacteriaFromdb(defaultId).bacteria_name);
            // An unknown id gives null rather than throwing.
            Assert.Null(BacteriaDB.GetABacteriaFromdb(Ids.New()));
            var mine = new[] { defaultId, customId, inactiveId };
            // Flag 1 keeps only active default types, so the custom row and the inactive row are
            // both dropped.
            Assert.Equal(new[] { defaultId }, BacteriaDB.GetBacteriaListFromdb(1).Select(x => x.bacteria_id).Where(mine.Contains));
            // Flag 2 keeps active rows of either kind. Ordering by x == customId moves defaultId
            // first (false sorts before true), so the list's own order isn't tested.
            Assert.Equal(new[] { defaultId, customId }, BacteriaDB.GetBacteriaListFromdb(2).Select(x => x.bacteria_id).Where(mine.Contains).OrderBy(x => x == customId));
        }

        [Fact]
        public void BacteriaDuplicateName_NewAndEdit_CountsOnlyOtherActiveRows()
        {
            string id = Ids.New(), name = "d" + id, gone = "g" + id;
            BacteriaDB.AddBacteriaIntodb(new Bacteria { bacteria_id = id, bacteria_name = name, bacteria_status = 1 });
            BacteriaDB.AddBacteriaIntodb(new Bacteria { bacteria_id = Ids.New(), bacteria_name = gone, bacteria_status = 0 });
            // An empty id stands for a new colony type, so any active row with the name counts as
            // a duplicate.
            Assert.True(BacteriaDB.GetIsDoubleBacteriaOndb(new Bacteria { bacteria_id = "", bacteria_name = name }));
            Assert.True(BacteriaDB.GetIsDoubleBacteriaOndb(new Bacteria { bacteria_id = Ids.New(), bacteria_name = name }));
            // The row's own id is left out of the count, so editing a type without renaming it is
            // not a clash.
            Assert.False(BacteriaDB.GetIsDoubleBacteriaOndb(new Bacteria { bacteria_id = id, bacteria_name = name }));
            // Names held only by inactive rows are free, both for new types and for edited ones.
            Assert.False(BacteriaDB.GetIsDoubleBacteriaOndb(new Bacteria { bacteria_id = "", bacteria_name = gone }));
            Assert.False(BacteriaDB.GetIsDoubleBacteriaOndb(new Bacteria { bacteria_id = Ids.New(), bacteria_name = gone }));
        }
    }
}
