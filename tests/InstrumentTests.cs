using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using DataEntity.Device;
using DataEntity.Page;
using DataEntity.Rack;
using DataEntity.Share;
using DataRWDAL.Base;
using DataRWDAL.Rack;
using LandaRa.XDAL;
using MySql.Data.MySqlClient;
using Xunit;

namespace DataRWDAL.Tests
{
    public class InstrumentTests
    {
        static readonly Random R = new Random();
        static int N() => R.Next(1_000_000, 2_000_000_000);
        static OperateAuditLog Log(string type, DateTime t) => new OperateAuditLog { Id = Ids.New(), OperateType = type, CreateTime = t };
        static PositionModel Pos(string sw, string name, int type) => new PositionModel { id = Ids.New(), name = name, software_information_id = sw, relation_Id = Ids.New(), type = type };
        static RacksetLayerModel Lay(string sw, int num, int layer, int sec) => new RacksetLayerModel { id = Ids.New(), software_information_id = sw, rack_num = num, rack_layer = layer, create_time = new DateTime(2030, 1, 1).AddSeconds(sec) };
        static void Ins<T>(params T[] rows) where T : class, new() { using (var db = BaseDB.GetInstance()) db.Insertable(rows.ToList()).ExecuteCommand(); }

        [Fact]
        public void J18_AuditLog_AddGetAndList()
        {
            var l = Log("Login" + Ids.New(), new DateTime(2031, 1, 2, 3, 4, 5));
            Assert.Equal(1, OperateAuditLogDB.AddOperateAuditLogIntodb(l));
            var got = OperateAuditLogDB.GetAOperateAuditLogFromdb(l.Id);
            Assert.Equal((l.OperateType, l.CreateTime), (got.OperateType, got.CreateTime));
            Assert.Equal(new[] { l.Id }, OperateAuditLogDB.GetExperimentCollectionFromdb(l.OperateType, "").Select(x => x.Id));
            Assert.Equal(0, OperateAuditLogDB.AddOperateAuditLogIntodb(l)); // duplicate key: rolled back, 0
        }

        [Fact]
        public void AuditLogList_FiltersByTypeAndTimeText_NewestFirst()
        {
            string k = Ids.New();
            var t = new DateTime(R.Next(1100, 9000), R.Next(1, 13), R.Next(1, 29), R.Next(24), R.Next(60), 0);
            var a = Log("Login" + k, t); var b = Log("Logout" + k, t.AddSeconds(9)); var c = Log("Login" + k, t.AddDays(1));
            foreach (var x in new[] { a, b, c }) OperateAuditLogDB.AddOperateAuditLogIntodb(x);
            string min = t.ToString("yyyy-MM-dd HH\\:mm");
            IEnumerable<string> L(string type, string time) => OperateAuditLogDB.GetExperimentCollectionFromdb(type, time).Select(x => x.Id);
            Assert.Equal(new[] { c.Id, a.Id }, L("Login" + k, ""));
            Assert.Equal(new[] { c.Id, b.Id, a.Id }, L(k, ""));
            Assert.Equal(new[] { b.Id, a.Id }, L("", min));
            Assert.Equal(new[] { a.Id }, L("Login" + k, min));
            Assert.Equal(new[] { c.Id, b.Id, a.Id }, L("", "").Where(new[] { a.Id, b.Id, c.Id }.Contains));
        }

        [Fact]
        public void J19_Racks_PositionsConfigsLayers()
        {
            string sw = Ids.New(), sw2 = Ids.New();
            var b = Pos(sw, "b", 1); var a = Pos(sw, "a", 1); var c = Pos(sw, "c", 2); var o = Pos(sw2, "a", 1);
            Assert.Equal(1, PositionDB.Add(b));
            Assert.Equal(3, PositionDB.AddList(new List<PositionModel> { c, a, o }));
            Assert.Equal(new[] { a.id, b.id, c.id }, PositionDB.GetList(sw).Select(x => x.id));
            Assert.Equal(a.id, PositionDB.GetInfoByPositinName("a", sw).id);
            Assert.Equal(b.id, PositionDB.GetInfoByRelationId(b.relation_Id).id);
            b.name = "d";
            Assert.Equal(1, PositionDB.Update(b));
            Assert.Equal("d", PositionDB.GetInfoById(b.id).name);
            Assert.Equal(2, PositionDB.DelBySoftwareInformationId(sw, 1)); // only type 1 of sw
            Assert.Equal(new[] { c.id }, PositionDB.GetList(sw).Select(x => x.id));
            Assert.Equal(new[] { o.id }, PositionDB.GetList(sw2).Select(x => x.id));

            var rc = new RackConfigModel { id = Ids.New(), software_information_id = sw };
            Assert.Equal(1, RackConfigDB.Add(rc));
            Assert.Equal(rc.id, RackConfigDB.GetInfo(sw).id);
            rc.software_information_id = sw2;
            Assert.Equal(1, RackConfigDB.Update(rc));
            Assert.Equal(rc.id, RackConfigDB.GetInfo(sw2).id);

            var l1 = Lay(sw, 2, 1, 1); var l2 = Lay(sw, 1, 2, 2); var l3 = Lay(sw, 1, 1, 3); var lo = Lay(sw2, 1, 1, 4);
            Assert.Equal(4, RacksetLayerDB.AddList(new List<RacksetLayerModel> { l1, l2, l3, lo }));
            Assert.Equal(new[] { l3.id, l2.id, l1.id }, RacksetLayerDB.GetList(sw).Select(x => x.id));
            l1.rack_layer = 5;
            Assert.Equal(1, RacksetLayerDB.Update(l1));
            Assert.Equal(5, RacksetLayerDB.GetInfodById(l1.id).rack_layer);
            var page = RacksetLayerDB.GetPageData(new Pagination { Current = 1, PageSize = 100000 }, new RacksetLayerModel { software_information_id = sw2 });
            var mine = new[] { lo.id, l3.id, l2.id, l1.id };
            Assert.Equal(mine, page.Item1.Select(x => x.id).Where(mine.Contains)); // condition ignored, newest first
            Assert.Equal(3, RacksetLayerDB.DelBySoftwareInformationId(sw));
            Assert.Empty(RacksetLayerDB.GetList(sw));
            Assert.Single(RacksetLayerDB.GetList(sw2));
        }

        [Fact]
        public void J20_InstrumentSetup_ArmsSoftwareInnerDevicesGroups()
        {
            string sw = Ids.New(), sw2 = Ids.New();
            int n = N();
            Ins(new DeviceArm { device_arm_id = n, software_information_id = sw }, new DeviceArm { device_arm_id = n + 1, software_information_id = sw });
            Ins(new SoftwareInformationDevice { id = n + 1, software_information_id = sw }, new SoftwareInformationDevice { id = n, software_information_id = sw });
            Ins(new MethodGroup { method_group_id = n + 1 }, new MethodGroup { method_group_id = n });
            Ins(new SoftwareInformation { software_information_id = sw, software_device_number = "d" + sw, is_available = n });

            Assert.Equal(new[] { n, n + 1 }, DeviceArmDB.GetDeviceArmFromdb(sw).Select(x => x.device_arm_id).OrderBy(x => x));
            Assert.Equal(1, DeviceArmDB.UpdateDeviceIntodb(new DeviceArm { device_arm_id = n, software_information_id = sw2 }));
            Assert.Equal(n, DeviceArmDB.GetDeviceArmFromdb(sw2).Single().device_arm_id);

            var s = SoftwareInformationDB.GetSoftwareInformationDataFromdb(n);
            Assert.Equal(("d" + sw, sw), (s.software_device_number, s.software_information_id));
            s.is_available = n + 1;
            Assert.Equal(1, SoftwareInformationDB.Update(s));
            Assert.Null(SoftwareInformationDB.GetSoftwareInformationDataFromdb(n));
            Assert.Equal(sw, SoftwareInformationDB.GetSoftwareInformationDataFromdb(n + 1).software_information_id);

            Assert.Equal(new[] { n, n + 1 }, SoftwareInnerDeviceDB.GetSoftDeviceData(sw).Select(x => x.id));
            Assert.Equal(1, SoftwareInnerDeviceDB.Update(new SoftwareInformationDevice { id = n, software_information_id = sw2 }));
            Assert.Equal(n, SoftwareInnerDeviceDB.GetSoftDeviceData(sw2).Single().id);

            Assert.Equal(new[] { n, n + 1 }, MethodGroupDB.GetMethodGroupFromdb().Select(x => x.method_group_id).Where(x => x == n || x == n + 1));
        }

        [Fact]
        public void J21_Methods_ActiveAndByDeviceNumberWithDeviceConfigs()
        {
            int n = N();
            string sw = Ids.New(), sw2 = Ids.New(), dev = "dev" + sw, proj = Ids.New();
            Method M(int id, int status) => new Method { method_id = id, method_name = "m" + id, method_status = status };
            DeviceConfigModel C(int id, int view, int state) => new DeviceConfigModel { Id = id.ToString(), Name = "c" + id, ProjectId = proj, ViewType = view, DisableState = state, CreateTime = DateTime.Now, EquipmentImg = "img" };
            Ins(M(n + 1, 1), M(n + 2, 0), M(n, 1));
            Ins(new SoftwareInformation { software_information_id = sw, software_device_number = dev }, new SoftwareInformation { software_information_id = sw2, software_device_number = "x" + dev });
            Ins(C(n + 3, 1, 1), C(n + 4, 0, 1), C(n + 5, 1, 0));
            Link(sw, n + 1); Link(sw, n + 2); Link(sw2, n);

            Assert.Equal(new[] { n, n + 1 }, MethodDB.GetMethodFromdb().Select(x => x.method_id).Where(x => x >= n && x <= n + 2));
            Shared.SoftwareInformation = new SoftwareInformation { software_information_id = proj };
            var m = MethodDB.GetMethodFromdb(dev);
            Assert.Equal(new[] { n + 1, n + 3 }, m.Select(x => x.method_id));
            Assert.Equal(("m" + (n + 1), 1), (m[0].method_name, m[0].method_status));
            Assert.Equal(("c" + (n + 3), "c" + (n + 3), "img", 1, 1, 1, 1), (m[1].method_name, m[1].method_content, m[1].method_ico, m[1].method_status, m[1].method_group_id, m[1].method_support, m[1].method_type));
            Assert.Equal(new[] { n + 1 }, MethodDB.GetMethodFromdb(dev, false).Select(x => x.method_id));
        }

        static void Link(string sw, int method)
        {
            using (var c = new MySqlConnection(ConfigurationManager.AppSettings["mysqlstring"]))
            {
                c.Open();
                var cmd = new MySqlCommand("INSERT INTO softwarersmethod (software_information_id, method_id) VALUES (@s, @m)", c);
                cmd.Parameters.AddWithValue("@s", sw);
                cmd.Parameters.AddWithValue("@m", method);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
