using System;
using System.Linq;
using DataRWDAL.Base;
using LandaRa.XDAL;
using Xunit;

namespace DataRWDAL.Tests
{
    public class LiquidTests
    {
        static int N() => Random.Shared.Next(100000000, 999999999);
        static LiquidAccuracy Acc(int r, int a, string t, double v, double real) =>
            new LiquidAccuracy { liquid_range_id = r, device_arm_id = a, liquidtype_Id = t, liquid_target_volume = v, liquid_Real_volume = real };
        static Liquid Lq() { var l = new Liquid { liquid_id = Ids.New(), liquid_name = Ids.New(), liquid_status = 1 }; Assert.Equal(1, LiquidDB.AddLiquidIntodb(l)); return l; }
        static LiquidType Ty(int def, int status = 1)
        {
            var t = new LiquidType { liquid_type_id = Ids.New(), liquid_type_name = Ids.New(), liquid_type_name_en = Ids.New(), is_default_type = def, liquid_type_status = status, timestamp = DateTime.Now };
            Assert.Equal(1, LiquidTypeDB.AddLiquidTypeIntodb(t));
            return t;
        }
        static LiquidTypeRSRange K(string t, string r, string a, string liquid = null, int st = 1) =>
            new LiquidTypeRSRange { liquid_type_id = t, liquid_range_id = r, device_arm_id = a, liquid_id = liquid, liquid_rs_status = st };

        [Fact]
        public void J15_LiquidAccuracy_ListAddNumberedUpdateDelete()
        {
            using (var db = BaseDB.GetInstance()) db.Deleteable<LiquidAccuracy>(it => true).ExecuteCommand();
            int r = N(), a = N(); var t = Ids.New();
            var x = Acc(r, a, t, 10, 9); var y = Acc(r, a, t, 20, 19);
            Assert.Equal(1, LiquidAccuracyDB.AddLiquidAccuracyIntodb(x, out var id1));
            Assert.Equal(1, LiquidAccuracyDB.AddLiquidAccuracyIntodb(Acc(r, a + 1, t, 10, 9), out _));
            Assert.Equal(1, LiquidAccuracyDB.AddLiquidAccuracyIntodb(y, out var id3));
            Assert.Equal(("1", "3"), (id1, id3));
            // Past ten rows the next id is still the numeric maximum plus one.
            for (int i = 4; i <= 11; i++) { LiquidAccuracyDB.AddLiquidAccuracyIntodb(Acc(r, a + 1, t, i, i), out var idn); Assert.Equal(i.ToString(), idn); }
            Assert.Equal(new[] { "1", "3" }, LiquidAccuracyDB.GetLiquidAccuracyFromdb(r, a, t).Select(v => v.liquidaccuracy_Id));
            y.liquid_Real_volume = 21;
            Assert.Equal(1, LiquidAccuracyDB.UpdateLiquidAccuracyIntodb(y));
            Assert.Equal(1, LiquidAccuracyDB.DeleteLiquidAccuracyIntodb(x));
            Assert.Equal(21, Assert.Single(LiquidAccuracyDB.GetLiquidAccuracyFromdb(r, a, t)).liquid_Real_volume);
        }

        [Fact]
        public void AccuracyBracket_NearestPointsEitherSideWithAveragedRealVolumes()
        {
            int r = N(), a = N(); var t = Ids.New();
            foreach (var (v, real) in new[] { (10.0, 9.0), (10, 11), (50, 49), (50, 52), (100, 98) })
            {
                LiquidAccuracyDB.AddLiquidAccuracyIntodb(Acc(r, a, t, v, real), out _);
            }
            LiquidAccuracyDB.AddLiquidAccuracyIntodb(Acc(r, a + 1, t, 30, 0), out _);
            string B(double v, string ty) => string.Join(" ", LiquidAccuracyDB.GetLiquidAccuracyFromdb(r, a, v, ty).Select(x => FormattableString.Invariant($"{x.liquid_target_volume}:{x.liquid_Real_volume}")));
            Assert.Equal("10:10 50:50.5", B(30, t));
            Assert.Equal("50:50.5 50:50.5", B(50, t));
            Assert.Equal("10:10", B(5, t));
            Assert.Equal("100:98", B(200, t));
            Assert.Equal("", B(30, Ids.New()));
        }

        [Fact]
        public void J16_Liquids_AddGetUpdateSoftDeleteAndTypeNameExists()
        {
            var l = Lq();
            Assert.Equal(l.liquid_name, LiquidDB.GetALiquidFromdb(l.liquid_id).liquid_name);
            l.liquid_name = Ids.New();
            Assert.Equal(1, LiquidDB.UpdateLiquidIntodb(l));
            Assert.Equal(l.liquid_name, LiquidDB.GetALiquidFromdb(l.liquid_id).liquid_name);
            Assert.Equal(1, LiquidDB.DeleteLiquidIntodb(l));
            Assert.Equal(0, l.liquid_status);
            Assert.ThrowsAny<Exception>(() => LiquidDB.GetALiquidFromdb(l.liquid_id));
            Assert.Equal("1", LiquidDB.IsExistLiquidTypeIntodb(Ty(1, 0).liquid_type_name));
            Assert.Equal("0", LiquidDB.IsExistLiquidTypeIntodb(Ids.New()));
        }

        [Fact]
        public void LiquidNameClash_CountsActiveLiquidsUnderSameTypeRangeAndArm()
        {
            string t = Ids.New(), r = Ids.New(), a = Ids.New();
            var l = Lq();
            Assert.Equal(1, LiquidTypeRSRangeDB.AddLiquidTypeRSRangeIntodb(K(t, r, a, l.liquid_id)));
            string C(string ty, string ra, string arm, string name) => LiquidDB.IsExistSameNameLiquidTypeRSRangeIntodb(K(ty, ra, arm), name);
            Assert.Equal("1", C(t, r, a, l.liquid_name));
            Assert.All(new[] { C(Ids.New(), r, a, l.liquid_name), C(t, Ids.New(), a, l.liquid_name), C(t, r, Ids.New(), l.liquid_name), C(t, r, a, Ids.New()) }, s => Assert.Equal("0", s));
            LiquidDB.DeleteLiquidIntodb(l);
            Assert.Equal("0", C(t, r, a, l.liquid_name));
        }

        [Fact]
        public void J17_LiquidRangesTypesAndLinks_ListAddJoinUpdateDelete()
        {
            string r = Ids.New(), a = Ids.New(), b = Ids.New();
            using (var db = BaseDB.GetInstance()) db.Insertable(new LiquidRange { liquid_range_id = r, liquid_range_name = "r", liquid_range_name_en = "R" }).ExecuteCommand();
            Assert.Contains(LiquidRangeDB.GetLiquidRangeFromdb(), x => x.liquid_range_id == r);
            var def = Ty(1); var cus = Ty(0); var off = Ty(1, 0);
            bool In(int k, LiquidType ty) => LiquidTypeDB.GetLiquidTypeFromdb(k).Any(x => x.liquid_type_id == ty.liquid_type_id);
            Assert.True(In(1, def) && !In(1, cus) && !In(1, off) && In(0, cus) && !In(0, def) && In(2, def) && In(2, cus) && !In(2, off));
            Assert.Null(LiquidTypeDB.GetLiquidTypeFromdb(3));
            Assert.Equal(0, LiquidTypeDB.AddLiquidTypeIntodb(def));
            var rs = LiquidTypeRSRangeDB.GetLiquidTypeFromdb(1);
            Assert.Equal(("0", "All"), (rs[0].liquid_type_id, rs[0].liquid_type_name_en));
            Assert.Contains(rs, x => x.liquid_type_id == off.liquid_type_id);
            string t = def.liquid_type_id;
            var l = Lq(); var m = Lq();
            Assert.Equal(1, LiquidTypeRSRangeDB.AddLiquidTypeRSRangeIntodb(K(t, r, a, l.liquid_id)));
            Assert.Equal(1, LiquidTypeRSRangeDB.AddLiquidTypeRSRangeIntodb(K(t, r, b, l.liquid_id)));
            var got = Assert.Single(LiquidTypeRSRangeDB.GetLiquidFromdbByTypeAndRange(t, r, a));
            Assert.Equal((l.liquid_id, l.liquid_name, a), (got.liquid_id, got.liquid_name, got.device_arm_id));
            Assert.Equal(1, LiquidTypeRSRangeDB.UpdateLiquidTypeRSRangeIntodb(K(t, r, a, m.liquid_id)));
            Assert.Equal(m.liquid_id, Assert.Single(LiquidTypeRSRangeDB.GetLiquidFromdbByTypeAndRange(t, r, a)).liquid_id);
            Assert.Equal(l.liquid_id, Assert.Single(LiquidTypeRSRangeDB.GetLiquidFromdbByTypeAndRange(t, r, b)).liquid_id);
            // the delete ignores the arm: both links go inactive
            Assert.Equal(2, LiquidTypeRSRangeDB.DeleteLiquidTypeRSRangeIntodb(K(t, r, a, m.liquid_id, 0)));
            Assert.Empty(LiquidTypeRSRangeDB.GetLiquidFromdbByTypeAndRange(t, r, a));
            Assert.Empty(LiquidTypeRSRangeDB.GetLiquidFromdbByTypeAndRange(t, r, b));
        }

        [Fact]
        public void LiquidTypeRSRangeTypeList_LeadsWithAllForEveryKind()
        {
            var cus = Ty(0);
            foreach (var k in new[] { 0, 2, 9 })
            {
                var first = LiquidTypeRSRangeDB.GetLiquidTypeFromdb(k)[0];
                Assert.Equal(("0", "All", "所有类型"), (first.liquid_type_id, first.liquid_type_name_en, first.liquid_type_name));
            }
            Assert.Contains(LiquidTypeRSRangeDB.GetLiquidTypeFromdb(2), x => x.liquid_type_id == cus.liquid_type_id);
            Assert.Single(LiquidTypeRSRangeDB.GetLiquidTypeFromdb(9));
        }
    }
}
