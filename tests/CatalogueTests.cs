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
        static void InIdOrder(List<int> ids, int n)
        {
            Assert.Contains(n, ids);
            Assert.Contains(n + 1, ids);
            Assert.Equal(ids.OrderBy(i => i), ids);
        }

        [Fact]
        public void J1_ColonyCatalogue_ListsInIdOrderAndPositionOptions()
        {
            int n = new Random().Next(1000000, int.MaxValue - 1);
            using (var db = BaseDB.GetInstance())
            {
                // higher id written first, so only the query's order puts n before n + 1
                db.Insertable(new List<BacteriaColor> { new BacteriaColor { bacteria_color_id = n + 1 }, new BacteriaColor { bacteria_color_id = n } }).ExecuteCommand();
                db.Insertable(new List<BacteriaEdge> { new BacteriaEdge { bacteria_edge_id = n + 1 }, new BacteriaEdge { bacteria_edge_id = n } }).ExecuteCommand();
                db.Insertable(new List<BacteriaShape> { new BacteriaShape { bacteria_shape_id = n + 1 }, new BacteriaShape { bacteria_shape_id = n } }).ExecuteCommand();
            }
            InIdOrder(BacteriaColorDB.GetBacteriaColorList().Select(x => x.bacteria_color_id).ToList(), n);
            InIdOrder(BacteriaEdgeDB.GetBacteriaEdgeList().Select(x => x.bacteria_edge_id).ToList(), n);
            InIdOrder(BacteriaShapeDB.GetBacteriaShapeList().Select(x => x.bacteria_shape_id).ToList(), n);
            var pos = BacteriaDB.GetBacteriaPositionListFromdb();
            Assert.Equal(new[] { "1", "2" }, pos.Select(p => p.dropdown_id));
            Assert.Equal(new[] { "距离皿底距离", "菌表面距离" }, pos.Select(p => p.dropdown_name));
        }

        [Fact]
        public void J2_ColonyTypes_AddGetUpdateAndListByDefaultFlag()
        {
            string a = Ids.New(), b = Ids.New(), c = Ids.New();
            Assert.Equal(1, BacteriaDB.AddBacteriaIntodb(new Bacteria { bacteria_id = a, bacteria_name = "n" + a, bacteria_status = 1, is_default_type = 1 }));
            BacteriaDB.AddBacteriaIntodb(new Bacteria { bacteria_id = b, bacteria_name = "n" + b, bacteria_status = 1, is_default_type = 0 });
            BacteriaDB.AddBacteriaIntodb(new Bacteria { bacteria_id = c, bacteria_name = "n" + c, bacteria_status = 0, is_default_type = 1 });
            var got = BacteriaDB.GetABacteriaFromdb(a);
            Assert.Equal(("n" + a, 1, 1), (got.bacteria_name, got.bacteria_status, got.is_default_type));
            got.bacteria_name = "m" + a;
            Assert.Equal(1, BacteriaDB.UpdateBacteriaIntodb(got));
            Assert.Equal("m" + a, BacteriaDB.GetABacteriaFromdb(a).bacteria_name);
            Assert.Null(BacteriaDB.GetABacteriaFromdb(Ids.New()));
            var mine = new[] { a, b, c };
            Assert.Equal(new[] { a }, BacteriaDB.GetBacteriaListFromdb(1).Select(x => x.bacteria_id).Where(mine.Contains));
            Assert.Equal(new[] { a, b }, BacteriaDB.GetBacteriaListFromdb(2).Select(x => x.bacteria_id).Where(mine.Contains).OrderBy(x => x == b));
        }

        [Fact]
        public void BacteriaDuplicateName_NewAndEdit_CountsOnlyOtherActiveRows()
        {
            string a = Ids.New(), name = "d" + a, gone = "g" + a;
            BacteriaDB.AddBacteriaIntodb(new Bacteria { bacteria_id = a, bacteria_name = name, bacteria_status = 1 });
            BacteriaDB.AddBacteriaIntodb(new Bacteria { bacteria_id = Ids.New(), bacteria_name = gone, bacteria_status = 0 });
            Assert.True(BacteriaDB.GetIsDoubleBacteriaOndb(new Bacteria { bacteria_id = "", bacteria_name = name }));
            Assert.True(BacteriaDB.GetIsDoubleBacteriaOndb(new Bacteria { bacteria_id = Ids.New(), bacteria_name = name }));
            Assert.False(BacteriaDB.GetIsDoubleBacteriaOndb(new Bacteria { bacteria_id = a, bacteria_name = name }));
            Assert.False(BacteriaDB.GetIsDoubleBacteriaOndb(new Bacteria { bacteria_id = "", bacteria_name = gone }));
            Assert.False(BacteriaDB.GetIsDoubleBacteriaOndb(new Bacteria { bacteria_id = Ids.New(), bacteria_name = gone }));
        }
    }
}
