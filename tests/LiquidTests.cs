/*
 * Integration tests for liquid accuracy points, liquids, liquid types, liquid ranges and the links
 * between type, range, arm and liquid, run against the shared database. Helpers build rows with
 * random ids and assert single-row inserts. Most tests key their rows by random range, arm and
 * type values, so queries see only their own data. The first test empties the accuracy table, so
 * its generated ids can be asserted exactly.
 */
using System;
using System.Linq;
using DataRWDAL.Base;
using LandaRa.XDAL;
using Xunit;

namespace DataRWDAL.Tests
{
    public class LiquidTests
    {
        static int NewNumber() => Random.Shared.Next(100000000, 999999999);
        /// <summary>
        /// An accuracy point pairs a target volume with a measured real volume for one range, arm
        /// and liquid type.
        /// </summary>
        static LiquidAccuracy NewAccuracy(int range, int arm, string type, double target, double real) =>
            new LiquidAccuracy { liquid_range_id = range, device_arm_id = arm, liquidtype_Id = type, liquid_target_volume = target, liquid_Real_volume = real };
        static Liquid AddLiquid()
        {
            var liquid = new Liquid { liquid_id = Ids.New(), liquid_name = Ids.New(), liquid_status = 1 };
            Assert.Equal(1, LiquidDB.AddLiquidIntodb(liquid));
            return liquid;
        }
        /// <summary>
        /// timestamp is filled because the type row carries one.
        /// </summary>
        static LiquidType AddLiquidType(int isDefault, int status = 1)
        {
            var type = new LiquidType { liquid_type_id = Ids.New(), liquid_type_name = Ids.New(), liquid_type_name_en = Ids.New(), is_default_type = isDefault, liquid_type_status = status, timestamp = DateTime.Now };
            Assert.Equal(1, LiquidTypeDB.AddLiquidTypeIntodb(type));
            return type;
        }
        /// <summary>
        /// Here the range and arm ids are strings, unlike the int ids of accuracy points; a null
        /// liquid suits probes that only need the keys.
        /// </summary>
        static LiquidTypeRSRange NewLink(string type, string range, string arm, string liquid = null, int status = 1) =>
            new LiquidTypeRSRange { liquid_type_id = type, liquid_range_id = range, device_arm_id = arm, liquid_id = liquid, liquid_rs_status = status };

        [Fact]
        public void J15_LiquidAccuracy_ListAddNumberedUpdateDelete()
        {
            using (var db = BaseDB.GetInstance())
            {
                // Deletes every accuracy row so the ids assigned below start at "1".
                db.Deleteable<LiquidAccuracy>(it => true).ExecuteCommand();
            }
            int range = NewNumber(), arm = NewNumber();
            var type = Ids.New();
            var first = NewAccuracy(range, arm, type, 10, 9);
            var third = NewAccuracy(range, arm, type, 20, 19);
            Assert.Equal(1, LiquidAccuracyDB.AddLiquidAccuracyIntodb(first, out var firstId));
            // This row on arm+1 takes id "2", which is why the matching rows are "1" and "3".
            Assert.Equal(1, LiquidAccuracyDB.AddLiquidAccuracyIntodb(NewAccuracy(range, arm + 1, type, 10, 9), out _));
            Assert.Equal(1, LiquidAccuracyDB.AddLiquidAccuracyIntodb(third, out var thirdId));
            Assert.Equal(("1", "3"), (firstId, thirdId));
            // Past ten rows the next id is still the numeric maximum plus one.
            for (int i = 4; i <= 11; i++)
            {
                LiquidAccuracyDB.AddLiquidAccuracyIntodb(NewAccuracy(range, arm + 1, type, i, i), out var nextId);
                // Ids "10" and "11" show that the maximum is taken numerically: as text, "9" would
                // be the maximum of "1" to "9".
                Assert.Equal(i.ToString(), nextId);
            }
            Assert.Equal(new[] { "1", "3" }, LiquidAccuracyDB.GetLiquidAccuracyFromdb(range, arm, type).Select(v => v.liquidaccuracy_Id));
            third.liquid_Real_volume = 21;
            Assert.Equal(1, LiquidAccuracyDB.UpdateLiquidAccuracyIntodb(third));
            // After deleting first, only third remains, carrying the updated real volume of 21.
            Assert.Equal(1, LiquidAccuracyDB.DeleteLiquidAccuracyIntodb(first));
            Assert.Equal(21, Assert.Single(LiquidAccuracyDB.GetLiquidAccuracyFromdb(range, arm, type)).liquid_Real_volume);
        }

        [Fact]
        public void AccuracyBracket_NearestPointsEitherSideWithAveragedRealVolumes()
        {
            int range = NewNumber(), arm = NewNumber();
            var type = Ids.New();
            // Target 10 has real volumes 9 and 11 (mean 10), target 50 has 49 and 52 (mean 50.5),
            // and target 100 has only 98.
            foreach (var (target, real) in new[] { (10.0, 9.0), (10, 11), (50, 49), (50, 52), (100, 98) })
            {
                LiquidAccuracyDB.AddLiquidAccuracyIntodb(NewAccuracy(range, arm, type, target, real), out _);
            }
            // The point at 30 is on another arm, so it must not appear in any bracket below.
            LiquidAccuracyDB.AddLiquidAccuracyIntodb(NewAccuracy(range, arm + 1, type, 30, 0), out _);
            // Invariant formatting keeps 50.5 from printing as 50,5 under other cultures.
            string Bracket(double volume, string liquidType) => string.Join(" ", LiquidAccuracyDB.GetLiquidAccuracyFromdb(range, arm, volume, liquidType).Select(x => FormattableString.Invariant($"{x.liquid_target_volume}:{x.liquid_Real_volume}")));
            // 30 lies between 10 and 50, so the nearest point on each side is expected, with real
            // volumes averaged per target.
            Assert.Equal("10:10 50:50.5", Bracket(30, type));
            // An exact hit returns the same point on both sides.
            Assert.Equal("50:50.5 50:50.5", Bracket(50, type));
            // Below the lowest target or above the highest, only the one nearest point is
            // expected.
            Assert.Equal("10:10", Bracket(5, type));
            Assert.Equal("100:98", Bracket(200, type));
            Assert.Equal("", Bracket(30, Ids.New()));
        }

        [Fact]
        public void J16_Liquids_AddGetUpdateSoftDeleteAndTypeNameExists()
        {
            var liquid = AddLiquid();
            Assert.Equal(liquid.liquid_name, LiquidDB.GetALiquidFromdb(liquid.liquid_id).liquid_name);
            liquid.liquid_name = Ids.New();
            Assert.Equal(1, LiquidDB.UpdateLiquidIntodb(liquid));
            Assert.Equal(liquid.liquid_name, LiquidDB.GetALiquidFromdb(liquid.liquid_id).liquid_name);
            // The delete is expected to set liquid_status to 0 on the object passed in.
            Assert.Equal(1, LiquidDB.DeleteLiquidIntodb(liquid));
            Assert.Equal(0, liquid.liquid_status);
            // Reading a deleted liquid is expected to throw, not return null.
            Assert.ThrowsAny<Exception>(() => LiquidDB.GetALiquidFromdb(liquid.liquid_id));
            // An inactive type still counts as existing; the answer is the string "1" or "0".
            Assert.Equal("1", LiquidDB.IsExistLiquidTypeIntodb(AddLiquidType(1, 0).liquid_type_name));
            Assert.Equal("0", LiquidDB.IsExistLiquidTypeIntodb(Ids.New()));
        }

        [Fact]
        public void LiquidNameClash_CountsActiveLiquidsUnderSameTypeRangeAndArm()
        {
            string type = Ids.New(), range = Ids.New(), arm = Ids.New();
            var liquid = AddLiquid();
            Assert.Equal(1, LiquidTypeRSRangeDB.AddLiquidTypeRSRangeIntodb(NewLink(type, range, arm, liquid.liquid_id)));
            string Clash(string typeId, string rangeId, string armId, string name) => LiquidDB.IsExistSameNameLiquidTypeRSRangeIntodb(NewLink(typeId, rangeId, armId), name);
            Assert.Equal("1", Clash(type, range, arm, liquid.liquid_name));
            // Changing any one of type, range, arm or name is expected to remove the clash.
            Assert.All(new[] { Clash(Ids.New(), range, arm, liquid.liquid_name), Clash(type, Ids.New(), arm, liquid.liquid_name), Clash(type, range, Ids.New(), liquid.liquid_name), Clash(type, range, arm, Ids.New()) }, s => Assert.Equal("0", s));
            // After the soft delete the liquid is no longer active, so the same name is expected
            // not to clash.
            LiquidDB.DeleteLiquidIntodb(liquid);
            Assert.Equal("0", Clash(type, range, arm, liquid.liquid_name));
        }

        [Fact]
        public void J17_LiquidRangesTypesAndLinks_ListAddJoinUpdateDelete()
        {
            string range = Ids.New(), arm = Ids.New(), otherArm = Ids.New();
            using (var db = BaseDB.GetInstance())
            {
                // The range is inserted directly through BaseDB; the test uses no range add
                // method.
                db.Insertable(new LiquidRange { liquid_range_id = range, liquid_range_name = "r", liquid_range_name_en = "R" }).ExecuteCommand();
            }
            Assert.Contains(LiquidRangeDB.GetLiquidRangeFromdb(), x => x.liquid_range_id == range);
            var defaultType = AddLiquidType(1);
            var customType = AddLiquidType(0);
            var inactiveType = AddLiquidType(1, 0);
            bool IsListed(int kind, LiquidType type) => LiquidTypeDB.GetLiquidTypeFromdb(kind).Any(x => x.liquid_type_id == type.liquid_type_id);
            // Kind 1 is expected to list default types, 0 custom types and 2 both; the inactive
            // type appears in none.
            Assert.True(IsListed(1, defaultType) && !IsListed(1, customType) && !IsListed(1, inactiveType) && IsListed(0, customType) && !IsListed(0, defaultType) && IsListed(2, defaultType) && IsListed(2, customType) && !IsListed(2, inactiveType));
            // An unknown kind such as 3 is expected to give null, not an empty list.
            Assert.Null(LiquidTypeDB.GetLiquidTypeFromdb(3));
            // Adding a type whose id already exists is expected to return 0.
            Assert.Equal(0, LiquidTypeDB.AddLiquidTypeIntodb(defaultType));
            // This list from the link class is expected to start with an "All" entry of id "0" and
            // to include inactive types.
            var types = LiquidTypeRSRangeDB.GetLiquidTypeFromdb(1);
            Assert.Equal(("0", "All"), (types[0].liquid_type_id, types[0].liquid_type_name_en));
            Assert.Contains(types, x => x.liquid_type_id == inactiveType.liquid_type_id);
            string typeId = defaultType.liquid_type_id;
            var liquid = AddLiquid();
            var otherLiquid = AddLiquid();
            // The same type, range and liquid are linked on two arms.
            Assert.Equal(1, LiquidTypeRSRangeDB.AddLiquidTypeRSRangeIntodb(NewLink(typeId, range, arm, liquid.liquid_id)));
            Assert.Equal(1, LiquidTypeRSRangeDB.AddLiquidTypeRSRangeIntodb(NewLink(typeId, range, otherArm, liquid.liquid_id)));
            var got = Assert.Single(LiquidTypeRSRangeDB.GetLiquidFromdbByTypeAndRange(typeId, range, arm));
            Assert.Equal((liquid.liquid_id, liquid.liquid_name, arm), (got.liquid_id, got.liquid_name, got.device_arm_id));
            // The update is expected to match on type, range and arm, so only the link on arm
            // changes its liquid.
            Assert.Equal(1, LiquidTypeRSRangeDB.UpdateLiquidTypeRSRangeIntodb(NewLink(typeId, range, arm, otherLiquid.liquid_id)));
            Assert.Equal(otherLiquid.liquid_id, Assert.Single(LiquidTypeRSRangeDB.GetLiquidFromdbByTypeAndRange(typeId, range, arm)).liquid_id);
            Assert.Equal(liquid.liquid_id, Assert.Single(LiquidTypeRSRangeDB.GetLiquidFromdbByTypeAndRange(typeId, range, otherArm)).liquid_id);
            // the delete ignores the arm: both links go inactive
            Assert.Equal(1, LiquidTypeRSRangeDB.DeleteLiquidTypeRSRangeIntodb(NewLink(typeId, range, arm, otherLiquid.liquid_id, 0)));
            Assert.Empty(LiquidTypeRSRangeDB.GetLiquidFromdbByTypeAndRange(typeId, range, arm));
            Assert.Equal(liquid.liquid_id, Assert.Single(LiquidTypeRSRangeDB.GetLiquidFromdbByTypeAndRange(typeId, range, otherArm)).liquid_id);
        }

        [Fact]
        public void LiquidTypeRSRangeTypeList_LeadsWithAllForEveryKind()
        {
            var customType = AddLiquidType(0);
            foreach (var kind in new[] { 0, 2, 9 })
            {
                // For kinds 0, 2 and 9 alike, the first entry is expected to be the fixed "All"
                // row.
                var first = LiquidTypeRSRangeDB.GetLiquidTypeFromdb(kind)[0];
                Assert.Equal(("0", "All", "所有类型"), (first.liquid_type_id, first.liquid_type_name_en, first.liquid_type_name));
            }
            Assert.Contains(LiquidTypeRSRangeDB.GetLiquidTypeFromdb(2), x => x.liquid_type_id == customType.liquid_type_id);
            // Kind 9 is expected to return only that leading entry.
            Assert.Single(LiquidTypeRSRangeDB.GetLiquidTypeFromdb(9));
        }
    }
}
