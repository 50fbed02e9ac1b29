/*
 * Integration tests for labware, labware types and lattices against the shared database; every row
 * gets unique ids from Ids.New or NewNumber. NewLabware builds a row and AddLabware asserts its
 * insert. TipProperties picks the tip-related columns by reflection. SetTips fills those columns
 * from a seed, and TipValues flattens them into one string, so tests can check whether tip
 * settings were copied from one labware to another. SeedLattices creates a software information
 * row and a set of lattices on one arm, returning the keys the lattice queries need.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DataRWDAL.Base;
using LandaRa.XDAL;
using Xunit;

namespace DataRWDAL.Tests
{
    public class LabwareTests
    {
        /// <summary>
        /// Range 100,000,000–999,999,998, so number+2 still fits in an int.
        /// </summary>
        static int NewNumber() => Random.Shared.Next(100000000, 999999999);
        /// <summary>
        /// Defaults give an active, non-default plate with no linked tip box.
        /// </summary>
        static Labware NewLabware(string typeId, string type = "plate", int isDefault = 0, int status = 1, string tipType = null) =>
            new Labware { labware_id = Ids.New(), labware_name = Ids.New(), labware_type_id = typeId, labware_type = type, is_default_type = isDefault, labware_status = status, tip_loaded_type = tipType };

        /// <summary>
        /// Asserts a single-row insert and returns the same instance so callers can chain it.
        /// </summary>
        static Labware AddLabware(Labware labware)
        {
            Assert.Equal(1, LabwareDB.AddLabwareIntodb(labware));
            return labware;
        }

        /// <summary>
        /// Rows come back as new instances, so matching is by labware_id only.
        /// </summary>
        static bool Has(IEnumerable<Labware> list, Labware labware) => list.Any(x => x.labware_id == labware.labware_id);
        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the first clause takes tip_ properties other than
        /// tip_loaded_type; press_ properties and quit_tip, is_filter and is_lls are added to it.
        /// </summary>
        static IEnumerable<PropertyInfo> TipProperties => typeof(Labware).GetProperties().Where(p =>
            p.Name.StartsWith("tip_") && p.Name != "tip_loaded_type" || p.Name.StartsWith("press_") || p.Name is "quit_tip" or "is_filter" or "is_lls");

        static void SetTips(Labware labware, int seed)
        {
            int step = 0;
            foreach (var property in TipProperties)
            {
                // Strings get "t"+seed and ints get seed. Any other property gets seed plus a half
                // step that grows only on that branch: seed 1 gives 1.5, 2, 2.5 to the first
                // three. The values then differ between properties and between seeds.
                property.SetValue(labware, property.PropertyType == typeof(string) ? "t" + seed : property.PropertyType == typeof(int) ? (object)seed : seed + ++step * 0.5);
            }
        }

        /// <summary>
        /// Joins the tip values with "|" into one string so a whole set can be compared in one
        /// assertion; TipProperties supplies the same property list on both sides.
        /// </summary>
        static string TipValues(Labware labware) => string.Join("|", TipProperties.Select(p => p.GetValue(labware)));

        [Fact]
        public void J11_Labware_AddGetSpecialTipLoadedAndStatusDelete()
        {
            // Type "1" is the tip box and type "5" the ring; the plate, type "4", is linked to the
            // tip box through tip_loaded_type.
            var tip = AddLabware(NewLabware("1", "吸头盒"));
            var ring = AddLabware(NewLabware("5"));
            var plate = AddLabware(NewLabware("4", tipType: tip.labware_id));
            Assert.Equal(tip.labware_id, LabwareDB.GetInfodByName(tip.labware_name).labware_id);
            Assert.Equal(ring.labware_name, LabwareDB.GetLabware(ring.labware_id).labware_name);
            var special = LabwareDB.GetSpecialLabware().ToList();
            Assert.True(Has(special, tip) && Has(special, ring) && !Has(special, plate));
            // The special list is expected to put the type-1 row before the type-5 row.
            Assert.True(special.FindIndex(x => x.labware_id == tip.labware_id) < special.FindIndex(x => x.labware_id == ring.labware_id));
            Assert.True(Has(LabwareDB.GetTipLabwareFromdb(), tip) && !Has(LabwareDB.GetTipLabwareFromdb(), ring));
            Assert.Equal(plate.labware_id, Assert.Single(LabwareDB.GetLabwareBytiploadedtype(tip.labware_id)).labware_id);
            // The status is set to 0 on the object before the delete call. The test then expects
            // GetLabware by id and the tip list to skip the row, while lookup by name still
            // returns it with status 0.
            tip.labware_status = 0;
            Assert.Equal(1, LabwareDB.DeleteLabwareIntodb(tip));
            Assert.Null(LabwareDB.GetLabware(tip.labware_id));
            Assert.False(Has(LabwareDB.GetTipLabwareFromdb(), tip));
            Assert.Equal(0, LabwareDB.GetInfodByName(tip.labware_name).labware_status);
        }

        [Fact]
        public void AddLabware_DuplicateIdRollsBackAndReturnsZero()
        {
            var original = AddLabware(NewLabware("4"));
            var duplicate = NewLabware("3");
            // A reused primary key is expected to fail, return 0 and store nothing: the original
            // keeps its name and the duplicate's name is never found.
            duplicate.labware_id = original.labware_id;
            Assert.Equal(0, LabwareDB.AddLabwareIntodb(duplicate));
            Assert.Equal(original.labware_name, LabwareDB.GetLabware(original.labware_id).labware_name);
            Assert.Null(LabwareDB.GetInfodByName(duplicate.labware_name));
        }

        [Fact]
        public void GetLabware_IdWinsThenTypeThenDefaultFlag()
        {
            // The random labware_type text is shared by the three rows, so lookups by type see
            // only these.
            var type = Ids.New();
            var customLabware = AddLabware(NewLabware("4", type));
            var defaultLabware = AddLabware(NewLabware("4", type, 1));
            var off = AddLabware(NewLabware("4", type, 0, 0));
            // A given id is expected to win over a non-matching type and extra argument. Lines
            // below use kinds 0, 1 and 2 in the first argument, giving custom rows, default rows
            // and both.
            Assert.Equal(customLabware.labware_id, Assert.Single(LabwareDB.GetLabware(0, customLabware.labware_id, "other", 96)).labware_id);
            // Even with a matching id, kind 1 is expected to give an empty list for a non-default
            // row, so the kind filter still applies.
            Assert.Empty(LabwareDB.GetLabware(1, customLabware.labware_id));
            Assert.Equal(customLabware.labware_id, Assert.Single(LabwareDB.GetLabware(0, "", type)).labware_id);
            Assert.Equal(defaultLabware.labware_id, Assert.Single(LabwareDB.GetLabware(1, "", type)).labware_id);
            // A fourth argument of 96 with no id is expected to return null instead of a list.
            Assert.Null(LabwareDB.GetLabware(0, "", type, 96));
            var all = LabwareDB.GetLabware(2);
            var custom = LabwareDB.GetLabware(0);
            // off has status 0 and is expected to be missing from every list.
            Assert.True(Has(all, customLabware) && Has(all, defaultLabware) && !Has(all, off) && Has(custom, customLabware) && !Has(custom, defaultLabware));
        }

        [Fact]
        public void J12_Labware_UpdateRulesByTypeAndPiledScript()
        {
            // For type "3" the well height is expected to be derived: 14.5 − 2.25 = 12.25,
            // compared to 6 decimal places.
            var deep = AddLabware(NewLabware("3"));
            deep.labware_height = 14.5;
            deep.well_bottom_height = 2.25;
            Assert.Equal(1, LabwareDB.UpdateLabwareIntodb(deep));
            Assert.Equal(12.25, LabwareDB.GetLabware(deep.labware_id).well_height, 6);
            // The box is type "2" with tip values from seed 1; the rack, type "6", points to it
            // through tip_loaded_type.
            var box = NewLabware("2");
            SetTips(box, 1);
            AddLabware(box);
            var rack = AddLabware(NewLabware("6", tipType: box.labware_id));
            // Updating the rack is expected to copy the box's tip values into it.
            Assert.Equal(1, LabwareDB.UpdateLabwareIntodb(rack));
            Assert.Equal(TipValues(box), TipValues(LabwareDB.GetLabware(rack.labware_id)));
            SetTips(box, 2);
            // Updating the box with seed-2 values is expected to push them to the linked rack.
            Assert.Equal(1, LabwareDB.UpdateLabwareIntodb(box));
            Assert.Equal(TipValues(box), TipValues(LabwareDB.GetLabware(rack.labware_id)));
            // The script lists the rack and an unknown id under the key "labwereid". x is a
            // number, y a quoted string and z negative, and all three are expected back as the
            // strings "1", "2.5" and "-3". Only the entry whose labware exists is expected.
            box.piled_script = "{\"list\":[{\"labwereid\":\"" + rack.labware_id + "\",\"x\":1,\"y\":\"2.5\",\"z\":-3},{\"labwereid\":\"" + Ids.New() + "\"}]}";
            var piled = Assert.Single(LabwareDB.GetPiledlabwareOfALabware(box));
            Assert.Equal((rack.labware_id, "1", "2.5", "-3"), (piled.labware_id, piled.x, piled.y, piled.z));
        }

        [Fact]
        public void LabwareUpdate_OtherTypesKeepWellHeightMissingTipBoxAndInactiveLoadersUntouched()
        {
            // Type "4" is expected to keep the stored well height of 7 instead of deriving it.
            var flat = AddLabware(NewLabware("4"));
            flat.labware_height = 10;
            flat.well_height = 7;
            LabwareDB.UpdateLabwareIntodb(flat);
            Assert.Equal(7, LabwareDB.GetLabware(flat.labware_id).well_height);
            // A type "6" row pointing to a missing tip box is expected to keep its own tip values
            // on update.
            var orphan = NewLabware("6", tipType: Ids.New());
            SetTips(orphan, 3);
            AddLabware(orphan);
            Assert.Equal(1, LabwareDB.UpdateLabwareIntodb(orphan));
            Assert.Equal(TipValues(orphan), TipValues(LabwareDB.GetLabware(orphan.labware_id)));
            var box = AddLabware(NewLabware("2"));
            // This loader has status 0, so the box's new tip values are expected not to reach it.
            // It is read by name because lookup by id skips inactive rows.
            var off = AddLabware(NewLabware("6", status: 0, tipType: box.labware_id));
            SetTips(box, 4);
            Assert.Equal(1, LabwareDB.UpdateLabwareIntodb(box));
            Assert.NotEqual(TipValues(box), TipValues(LabwareDB.GetInfodByName(off.labware_name)));
            // A box with no piled_script is expected to give an empty list.
            Assert.Empty(LabwareDB.GetPiledlabwareOfALabware(box));
        }

        static LabwareType AddLabwareType(int id, int isDefault, int status = 1)
        {
            // The id is the number as a string; the name and the English well name are random so
            // duplicate checks don't hit other rows.
            var labwareType = new LabwareType { labwaretype_id = id.ToString(), labwaretype_name = Ids.New(), labware_well_name_en = Ids.New(), is_default_type = isDefault, labware_type_status = status };
            Assert.Equal(1, LabwareTypeDB.AddLabwareTypeIntodb(labwareType));
            return labwareType;
        }

        [Fact]
        public void J13_LabwareTypes_GetListAddUpdateDeleteAndOptionLists()
        {
            // Uses number through number+2 as type ids.
            int number = NewNumber();
            var defaultType = AddLabwareType(number, 1);
            var customType = AddLabwareType(number + 1, 0);
            var inactiveType = AddLabwareType(number + 2, 1, 0);
            Assert.Equal(defaultType.labwaretype_name, LabwareTypeDB.GetLabwareTypeInfo(number).labwaretype_name);
            List<string> LabwareTypeIds(int kind) => LabwareTypeDB.GetLabwareTypeFromdb(kind).Select(x => x.labwaretype_id).ToList();
            string defaultId = defaultType.labwaretype_id, customId = customType.labwaretype_id, inactiveId = inactiveType.labwaretype_id;
            // Kind 1 is expected to list defaults only, kind 2 custom types only and kind 0 every
            // active type.
            Assert.True(LabwareTypeIds(1).Contains(defaultId) && !LabwareTypeIds(1).Contains(customId) && LabwareTypeIds(2).Contains(customId) && !LabwareTypeIds(2).Contains(defaultId) && !LabwareTypeIds(0).Contains(inactiveId));
            // The >= 0 check is needed because a missing default id would give −1, which passes
            // the ordering test alone.
            Assert.True(LabwareTypeIds(0).IndexOf(defaultId) < LabwareTypeIds(0).IndexOf(customId) && LabwareTypeIds(0).IndexOf(defaultId) >= 0);
            defaultType.labwaretype_name = Ids.New();
            Assert.Equal(1, LabwareTypeDB.UpdateLabwareTypeFromdb(defaultType));
            Assert.Equal(defaultType.labwaretype_name, LabwareTypeDB.GetLabwareTypeInfo(number).labwaretype_name);
            Assert.Equal(1, LabwareTypeDB.DeleteLabwareTypeFromdb(defaultId));
            Assert.DoesNotContain(defaultId, LabwareTypeIds(0));
            // These option lists are compared as exact strings, so any change to their stored rows
            // fails these assertions.
            Assert.Equal("1=1格 2=2格 3=3格 4=4格", string.Join(" ", LabwareTypeDB.GetLabwareRoundShapeData().Select(x => x.roundshape_id + "=" + x.roundshape_name)));
            Assert.Equal("1=35 2=55 3=60 4=65 5=75 6=90 7=100 8=120 9=150 10=180 11=200", string.Join(" ", LabwareTypeDB.GetLabwareRoundDiameterData().Select(x => x.roundiameter_id + "=" + x.roundiameter_name)));
            Assert.Equal("1=9 2=10 3=15 4=20", string.Join(" ", LabwareTypeDB.GetLabwareRoundHeightData().Select(x => x.roundheight_id + "=" + x.roundheight_name)));
        }

        [Fact]
        public void LabwareTypeDuplicate_NameOrWellNameOfAnotherActiveRow()
        {
            int number = NewNumber();
            var first = AddLabwareType(number, 0);
            var second = AddLabwareType(number + 1, 0);
            // Builds a probe row; a null id stands for a new row and any other id for an edit of
            // that row.
            bool IsDuplicate(string id, string name, string wellName, int status = 1) => LabwareTypeDB.GetIsDoubleLabwareTypeOndb(
                new LabwareType { labwaretype_id = id, labwaretype_name = name, labware_well_name_en = wellName, labware_type_status = status });
            // For a new row, reusing either the name or the English well name of an active row is
            // expected to count as a duplicate.
            Assert.True(IsDuplicate(null, first.labwaretype_name, Ids.New()));
            Assert.True(IsDuplicate(null, Ids.New(), first.labware_well_name_en));
            // A probe with status 0 is expected never to count as a duplicate, even with both
            // values taken.
            Assert.False(IsDuplicate(null, first.labwaretype_name, first.labware_well_name_en, 0));
            // When first is edited, second's name or well name is expected to clash, while first's
            // own values are not.
            Assert.True(IsDuplicate(first.labwaretype_id, second.labwaretype_name, Ids.New()));
            Assert.True(IsDuplicate(first.labwaretype_id, Ids.New(), second.labware_well_name_en));
            Assert.False(IsDuplicate(first.labwaretype_id, first.labwaretype_name, first.labware_well_name_en));
        }

        static (string deviceNumber, string prefix, int arm) SeedLattices(params string[] numbers)
        {
            string softwareId = Ids.New(), deviceNumber = Ids.New(), prefix = Ids.New();
            // The arm number is random so arm-scoped queries see only these lattices.
            int arm = NewNumber();
            // The using declaration keeps one db instance for every insert and disposes it when
            // the method returns.
            using var db = BaseDB.GetInstance();
            db.Insertable(new SoftwareInformation { software_information_id = softwareId, software_device_number = deviceNumber, is_available = 0 }).ExecuteCommand();
            for (int i = 0; i < numbers.Length; i++)
            {
                // Lattice ids are prefix plus the index in numbers, and "W" marks a waste lattice
                // through is_trash.
                db.Insertable(new Lattice { lattice_id = prefix + i, lattice_num = numbers[i], software_information_id = softwareId, device_arm_id = arm, is_trash = numbers[i] == "W" ? 1 : 0 }).ExecuteCommand();
            }
            // a waste position of another arm on the same device
            db.Insertable(new Lattice { lattice_id = prefix + 9, lattice_num = "W", software_information_id = softwareId, device_arm_id = arm + 1, is_trash = 1 }).ExecuteCommand();
            return (deviceNumber, prefix, arm);
        }

        [Fact]
        public void J14_Lattices_ByDeviceArmIdNumberWasteAndUpdate()
        {
            var (deviceNumber, prefix, arm) = SeedLattices("P1", "W", "P0");
            // 4 is the three seeded lattices plus the waste lattice on arm+1: lookup by device
            // number alone spans every arm.
            Assert.Equal(4, LatticeDB.GetLatticeDataFromdb(deviceNumber).Count);
            // A placeholder with id "0" leads. Here P0 (prefix+2) is last and is expected right
            // after the placeholder, ahead of P1 and W.
            Assert.Equal(new[] { "0", prefix + 2, prefix + 0, prefix + 1 }, LatticeDB.GetLatticeDataFromdb(deviceNumber, arm).Select(x => x.lattice_id));
            // Of the two "W" lattices, the arm argument is expected to choose prefix+1 over
            // prefix+9 on arm+1.
            Assert.Equal(prefix + 1, LatticeDB.GetLatticeDataByIdFromdb("W", arm, deviceNumber).lattice_id);
            Assert.Equal(prefix + 1, Assert.Single(LatticeDB.GetTrashLatticeDataByIdFromdb(arm.ToString(), deviceNumber)).lattice_id);
            var lattice = LatticeDB.GetLatticeDataByIdFromdb(prefix + 0);
            Assert.Equal("P1", lattice.lattice_num);
            lattice.lattice_num = "P9";
            Assert.Equal(1, LatticeDB.UpdateLatticeIntodb(lattice));
            Assert.Equal("P9", LatticeDB.GetLatticeDataByIdFromdb(prefix + 0).lattice_num);
        }

        [Fact]
        public void LatticeByArm_MovesOnlyALastP0_AlwaysLeadsWithPlaceholder()
        {
            var (deviceNumber, prefix, arm) = SeedLattices("P5", "P0", "P6");
            // With P0 in the middle, the expected order stays the insertion order after the
            // placeholder.
            Assert.Equal(new[] { "0", prefix + 0, prefix + 1, prefix + 2 }, LatticeDB.GetLatticeDataFromdb(deviceNumber, arm).Select(x => x.lattice_id));
            // An unknown device number is expected to still return the placeholder row alone.
            var only = Assert.Single(LatticeDB.GetLatticeDataFromdb(Ids.New(), arm));
            Assert.Equal(("0", "请选择"), (only.lattice_id, only.lattice_num));
        }
    }
}
