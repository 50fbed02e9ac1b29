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
        static int N() => Random.Shared.Next(100000000, 999999999);
        static Labware Lw(string typeId, string type = "plate", int def = 0, int status = 1, string tipType = null) =>
            new Labware { labware_id = Ids.New(), labware_name = Ids.New(), labware_type_id = typeId, labware_type = type, is_default_type = def, labware_status = status, tip_loaded_type = tipType };
        static Labware Add(Labware l) { Assert.Equal(1, LabwareDB.AddLabwareIntodb(l)); return l; }
        static bool Has(IEnumerable<Labware> list, Labware l) => list.Any(x => x.labware_id == l.labware_id);
        static IEnumerable<PropertyInfo> TipProps => typeof(Labware).GetProperties().Where(p =>
            p.Name.StartsWith("tip_") && p.Name != "tip_loaded_type" || p.Name.StartsWith("press_") || p.Name is "quit_tip" or "is_filter" or "is_lls");
        static void SetTips(Labware l, int s) { int i = 0; foreach (var p in TipProps) p.SetValue(l, p.PropertyType == typeof(string) ? "t" + s : p.PropertyType == typeof(int) ? (object)s : s + ++i * 0.5); }
        static string Tips(Labware l) => string.Join("|", TipProps.Select(p => p.GetValue(l)));

        [Fact]
        public void J11_Labware_AddGetSpecialTipLoadedAndStatusDelete()
        {
            var tip = Add(Lw("1", "吸头盒"));
            var ring = Add(Lw("5"));
            var plate = Add(Lw("4", tipType: tip.labware_id));
            Assert.Equal(tip.labware_id, LabwareDB.GetInfodByName(tip.labware_name).labware_id);
            Assert.Equal(ring.labware_name, LabwareDB.GetLabware(ring.labware_id).labware_name);
            var sp = LabwareDB.GetSpecialLabware().ToList();
            Assert.True(Has(sp, tip) && Has(sp, ring) && !Has(sp, plate));
            Assert.True(sp.FindIndex(x => x.labware_id == tip.labware_id) < sp.FindIndex(x => x.labware_id == ring.labware_id));
            Assert.True(Has(LabwareDB.GetTipLabwareFromdb(), tip) && !Has(LabwareDB.GetTipLabwareFromdb(), ring));
            Assert.Equal(plate.labware_id, Assert.Single(LabwareDB.GetLabwareBytiploadedtype(tip.labware_id)).labware_id);
            tip.labware_status = 0;
            Assert.Equal(1, LabwareDB.DeleteLabwareIntodb(tip));
            Assert.Null(LabwareDB.GetLabware(tip.labware_id));
            Assert.False(Has(LabwareDB.GetTipLabwareFromdb(), tip));
            Assert.Equal(0, LabwareDB.GetInfodByName(tip.labware_name).labware_status);
        }

        [Fact]
        public void AddLabware_DuplicateIdRollsBackAndReturnsZero()
        {
            var a = Add(Lw("4"));
            var dup = Lw("3"); dup.labware_id = a.labware_id;
            Assert.Equal(0, LabwareDB.AddLabwareIntodb(dup));
            Assert.Equal(a.labware_name, LabwareDB.GetLabware(a.labware_id).labware_name);
            Assert.Null(LabwareDB.GetInfodByName(dup.labware_name));
        }

        [Fact]
        public void GetLabware_IdWinsThenTypeThenDefaultFlag()
        {
            var type = Ids.New();
            var a = Add(Lw("4", type)); var b = Add(Lw("4", type, 1)); var off = Add(Lw("4", type, 0, 0));
            Assert.Equal(a.labware_id, Assert.Single(LabwareDB.GetLabware(0, a.labware_id, "other", 96)).labware_id);
            Assert.Empty(LabwareDB.GetLabware(1, a.labware_id));
            Assert.Equal(a.labware_id, Assert.Single(LabwareDB.GetLabware(0, "", type)).labware_id);
            Assert.Equal(b.labware_id, Assert.Single(LabwareDB.GetLabware(1, "", type)).labware_id);
            Assert.Null(LabwareDB.GetLabware(0, "", type, 96));
            var all = LabwareDB.GetLabware(2); var custom = LabwareDB.GetLabware(0);
            Assert.True(Has(all, a) && Has(all, b) && !Has(all, off) && Has(custom, a) && !Has(custom, b));
        }

        [Fact]
        public void J12_Labware_UpdateRulesByTypeAndPiledScript()
        {
            var deep = Add(Lw("3"));
            deep.labware_height = 14.5; deep.well_bottom_height = 2.25;
            Assert.Equal(1, LabwareDB.UpdateLabwareIntodb(deep));
            Assert.Equal(12.25, LabwareDB.GetLabware(deep.labware_id).well_height, 6);
            var box = Lw("2"); SetTips(box, 1); Add(box);
            var rack = Add(Lw("6", tipType: box.labware_id));
            Assert.Equal(1, LabwareDB.UpdateLabwareIntodb(rack));
            Assert.Equal(Tips(box), Tips(LabwareDB.GetLabware(rack.labware_id)));
            SetTips(box, 2);
            Assert.Equal(1, LabwareDB.UpdateLabwareIntodb(box));
            Assert.Equal(Tips(box), Tips(LabwareDB.GetLabware(rack.labware_id)));
            box.piled_script = "{\"list\":[{\"labwereid\":\"" + rack.labware_id + "\",\"x\":1,\"y\":\"2.5\",\"z\":-3}]}";
            var p = Assert.Single(LabwareDB.GetPiledlabwareOfALabware(box));
            Assert.Equal((rack.labware_id, "1", "2.5", "-3"), (p.labware_id, p.x, p.y, p.z));
        }

        [Fact]
        public void LabwareUpdate_OtherTypesKeepWellHeightMissingTipBoxAndInactiveLoadersUntouched()
        {
            var flat = Add(Lw("4"));
            flat.labware_height = 10; flat.well_height = 7;
            LabwareDB.UpdateLabwareIntodb(flat);
            Assert.Equal(7, LabwareDB.GetLabware(flat.labware_id).well_height);
            var orphan = Lw("6", tipType: Ids.New()); SetTips(orphan, 3); Add(orphan);
            Assert.Equal(1, LabwareDB.UpdateLabwareIntodb(orphan));
            Assert.Equal(Tips(orphan), Tips(LabwareDB.GetLabware(orphan.labware_id)));
            var box = Add(Lw("2"));
            var off = Add(Lw("6", status: 0, tipType: box.labware_id));
            SetTips(box, 4);
            Assert.Equal(1, LabwareDB.UpdateLabwareIntodb(box));
            Assert.NotEqual(Tips(box), Tips(LabwareDB.GetInfodByName(off.labware_name)));
            Assert.Empty(LabwareDB.GetPiledlabwareOfALabware(box));
        }

        static LabwareType T(int id, int def, int status = 1)
        {
            var t = new LabwareType { labwaretype_id = id.ToString(), labwaretype_name = Ids.New(), labware_well_name_en = Ids.New(), is_default_type = def, labware_type_status = status };
            Assert.Equal(1, LabwareTypeDB.AddLabwareTypeIntodb(t));
            return t;
        }

        [Fact]
        public void J13_LabwareTypes_GetListAddUpdateDeleteAndOptionLists()
        {
            int n = N();
            var def = T(n, 1); var cus = T(n + 1, 0); var off = T(n + 2, 1, 0);
            Assert.Equal(def.labwaretype_name, LabwareTypeDB.GetLabwareTypeInfo(n).labwaretype_name);
            List<string> L(int k) => LabwareTypeDB.GetLabwareTypeFromdb(k).Select(x => x.labwaretype_id).ToList();
            string d = def.labwaretype_id, c = cus.labwaretype_id, o = off.labwaretype_id;
            Assert.True(L(1).Contains(d) && !L(1).Contains(c) && L(2).Contains(c) && !L(2).Contains(d) && !L(0).Contains(o));
            Assert.True(L(0).IndexOf(d) < L(0).IndexOf(c) && L(0).IndexOf(d) >= 0);
            def.labwaretype_name = Ids.New();
            Assert.Equal(1, LabwareTypeDB.UpdateLabwareTypeFromdb(def));
            Assert.Equal(def.labwaretype_name, LabwareTypeDB.GetLabwareTypeInfo(n).labwaretype_name);
            Assert.Equal(1, LabwareTypeDB.DeleteLabwareTypeFromdb(d));
            Assert.DoesNotContain(d, L(0));
            Assert.Equal("1=1格 2=2格 3=3格 4=4格", string.Join(" ", LabwareTypeDB.GetLabwareRoundShapeData().Select(x => x.roundshape_id + "=" + x.roundshape_name)));
            Assert.Equal("1=35 2=55 3=60 4=65 5=75 6=90 7=100 8=120 9=150 10=180 11=200", string.Join(" ", LabwareTypeDB.GetLabwareRoundDiameterData().Select(x => x.roundiameter_id + "=" + x.roundiameter_name)));
            Assert.Equal("1=9 2=10 3=15 4=20", string.Join(" ", LabwareTypeDB.GetLabwareRoundHeightData().Select(x => x.roundheight_id + "=" + x.roundheight_name)));
        }

        [Fact]
        public void LabwareTypeDuplicate_NameOrWellNameOfAnotherActiveRow()
        {
            int n = N();
            var a = T(n, 0); var b = T(n + 1, 0);
            bool Dup(string id, string name, string well, int st = 1) => LabwareTypeDB.GetIsDoubleLabwareTypeOndb(
                new LabwareType { labwaretype_id = id, labwaretype_name = name, labware_well_name_en = well, labware_type_status = st });
            Assert.True(Dup(null, a.labwaretype_name, Ids.New()));
            Assert.True(Dup(null, Ids.New(), a.labware_well_name_en));
            Assert.False(Dup(null, a.labwaretype_name, a.labware_well_name_en, 0));
            Assert.True(Dup(a.labwaretype_id, b.labwaretype_name, Ids.New()));
            Assert.True(Dup(a.labwaretype_id, Ids.New(), b.labware_well_name_en));
            Assert.False(Dup(a.labwaretype_id, a.labwaretype_name, a.labware_well_name_en));
        }

        static (string dev, string p, int arm) Seed(params string[] nums)
        {
            string si = Ids.New(), dev = Ids.New(), p = Ids.New(); int arm = N();
            using var db = BaseDB.GetInstance();
            db.Insertable(new SoftwareInformation { software_information_id = si, software_device_number = dev, is_available = 0 }).ExecuteCommand();
            for (int i = 0; i < nums.Length; i++)
                db.Insertable(new Lattice { lattice_id = p + i, lattice_num = nums[i], software_information_id = si, device_arm_id = arm, is_trash = nums[i] == "W" ? 1 : 0 }).ExecuteCommand();
            // a waste position of another arm on the same device
            db.Insertable(new Lattice { lattice_id = p + 9, lattice_num = "W", software_information_id = si, device_arm_id = arm + 1, is_trash = 1 }).ExecuteCommand();
            return (dev, p, arm);
        }

        [Fact]
        public void J14_Lattices_ByDeviceArmIdNumberWasteAndUpdate()
        {
            var (dev, p, arm) = Seed("P1", "W", "P0");
            Assert.Equal(4, LatticeDB.GetLatticeDataFromdb(dev).Count);
            Assert.Equal(new[] { "0", p + 2, p + 0, p + 1 }, LatticeDB.GetLatticeDataFromdb(dev, arm).Select(x => x.lattice_id));
            Assert.Equal(p + 1, LatticeDB.GetLatticeDataByIdFromdb("W", arm, dev).lattice_id);
            Assert.Equal(p + 1, Assert.Single(LatticeDB.GetTrashLatticeDataByIdFromdb(arm.ToString(), dev)).lattice_id);
            var l = LatticeDB.GetLatticeDataByIdFromdb(p + 0);
            Assert.Equal("P1", l.lattice_num);
            l.lattice_num = "P9";
            Assert.Equal(1, LatticeDB.UpdateLatticeIntodb(l));
            Assert.Equal("P9", LatticeDB.GetLatticeDataByIdFromdb(p + 0).lattice_num);
        }

        [Fact]
        public void LatticeByArm_MovesOnlyALastP0_AlwaysLeadsWithPlaceholder()
        {
            var (dev, p, arm) = Seed("P5", "P0", "P6");
            Assert.Equal(new[] { "0", p + 0, p + 1, p + 2 }, LatticeDB.GetLatticeDataFromdb(dev, arm).Select(x => x.lattice_id));
            var only = Assert.Single(LatticeDB.GetLatticeDataFromdb(Ids.New(), arm));
            Assert.Equal(("0", "请选择"), (only.lattice_id, only.lattice_num));
        }
    }
}
