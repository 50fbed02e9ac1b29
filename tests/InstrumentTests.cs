/*
 * Integration tests that write rows into the MySQL database and read them back through the static
 * DB classes for audit logs, rack positions, rack configs and layers, device arms, software
 * information, inner devices, method groups and methods. Each test makes its own keys with Ids.New
 * or NewNumber, so rows from earlier runs or other tests don't collide. Most list assertions
 * filter results down to those keys before comparing order. Rows are seeded through the typed
 * Insert helper, or through Link for the softwarersmethod table, and are left in the database
 * afterwards.
 */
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
        /// <summary>
        /// One generator serves every test in the class; xUnit runs the tests of one class
        /// sequentially, so calls to this instance don't overlap.
        /// </summary>
        static readonly Random RandomGenerator = new Random();
        /// <summary>
        /// Draws from 1,000,000 up to 1,999,999,999; callers add at most 5 (number+5), which stays
        /// well below int.MaxValue of 2,147,483,647 even at the top of the range.
        /// </summary>
        static int NewNumber() => RandomGenerator.Next(1_000_000, 2_000_000_000);
        /// <summary>
        /// The caller chooses the type and time so that each test can steer the type and time-text
        /// filters of the audit log queries.
        /// </summary>
        static OperateAuditLog NewLog(string type, DateTime time) => new OperateAuditLog { Id = Ids.New(), OperateType = type, CreateTime = time };
        static PositionModel NewPosition(string software, string name, int type) => new PositionModel { id = Ids.New(), name = name, software_information_id = software, relation_Id = Ids.New(), type = type };
        /// <summary>
        /// Layers get create_time as a fixed base plus the given seconds, so their creation order
        /// is known: the layer made with 1 is the oldest and the one made with 4 is the newest.
        /// </summary>
        static RacksetLayerModel NewLayer(string software, int number, int layer, int seconds) => new RacksetLayerModel { id = Ids.New(), software_information_id = software, rack_num = number, rack_layer = layer, create_time = new DateTime(2030, 1, 1).AddSeconds(seconds) };

        /// <summary>
        /// Seeds any entity type in one bulk insert, without checking the row count; the BaseDB
        /// instance is disposed as soon as that single command ends.
        /// </summary>
        static void Insert<T>(params T[] rows) where T : class, new()
        {
            using (var db = BaseDB.GetInstance())
            {
                db.Insertable(rows.ToList()).ExecuteCommand();
            }
        }

        [Fact]
        public void J18_AuditLog_AddGetAndList()
        {
            // The random suffix on the type makes the later query by type match only this row.
            var log = NewLog("Login" + Ids.New(), new DateTime(2031, 1, 2, 3, 4, 5));
            Assert.Equal(1, OperateAuditLogDB.AddOperateAuditLogIntodb(log));
            var got = OperateAuditLogDB.GetAOperateAuditLogFromdb(log.Id);
            Assert.Equal((log.OperateType, log.CreateTime), (got.OperateType, got.CreateTime));
            // An empty time text is expected to drop the time filter, so only the type narrows the
            // list.
            Assert.Equal(new[] { log.Id }, OperateAuditLogDB.GetExperimentCollectionFromdb(log.OperateType, "").Select(x => x.Id));
            Assert.Equal(0, OperateAuditLogDB.AddOperateAuditLogIntodb(log)); // duplicate key: rolled back, 0
        }

        [Fact]
        public void AuditLogList_FiltersByTypeAndTimeText_NewestFirst()
        {
            string key = Ids.New();
            // Years 1100–8999 and days 1–28 give a valid date in any month. Seconds are fixed at
            // 0, so time and time+9 s fall in the same minute.
            var time = new DateTime(RandomGenerator.Next(1100, 9000), RandomGenerator.Next(1, 13), RandomGenerator.Next(1, 29), RandomGenerator.Next(24), RandomGenerator.Next(60), 0);
            var login = NewLog("Login" + key, time);
            var logout = NewLog("Logout" + key, time.AddSeconds(9));
            var laterLogin = NewLog("Login" + key, time.AddDays(1));
            foreach (var log in new[] { login, logout, laterLogin })
            {
                OperateAuditLogDB.AddOperateAuditLogIntodb(log);
            }
            // The colon is escaped so it stays literal under any culture; a time of 03:04:00 on
            // 2031-01-02 gives "2031-01-02 03:04". This text is expected to match login and logout
            // but not laterLogin, one day later.
            string minute = time.ToString("yyyy-MM-dd HH\\:mm");
            IEnumerable<string> LogIds(string type, string timeText) => OperateAuditLogDB.GetExperimentCollectionFromdb(type, timeText).Select(x => x.Id);
            Assert.Equal(new[] { laterLogin.Id, login.Id }, LogIds("Login" + key, ""));
            // The bare key matches both the Login and Logout types, so the type filter is expected
            // to be a contains match; results are ordered newest first.
            Assert.Equal(new[] { laterLogin.Id, logout.Id, login.Id }, LogIds(key, ""));
            // No id filter is applied here; the exact match relies on the random date making other
            // rows in that minute unlikely.
            Assert.Equal(new[] { logout.Id, login.Id }, LogIds("", minute));
            Assert.Equal(new[] { login.Id }, LogIds("Login" + key, minute));
            // With both filters empty every row comes back, so the list is narrowed to this test's
            // three ids before checking the newest-first order.
            Assert.Equal(new[] { laterLogin.Id, logout.Id, login.Id }, LogIds("", "").Where(new[] { login.Id, logout.Id, laterLogin.Id }.Contains));
        }

        [Fact]
        public void J19_Racks_PositionsConfigsLayers()
        {
            // A second software id shows that lists and deletes stay within one software.
            string software = Ids.New(), otherSoftware = Ids.New();
            var positionB = NewPosition(software, "b", 1);
            var positionA = NewPosition(software, "a", 1);
            var positionC = NewPosition(software, "c", 2);
            var otherPosition = NewPosition(otherSoftware, "a", 1);
            Assert.Equal(1, PositionDB.Add(positionB));
            Assert.Equal(3, PositionDB.AddList(new List<PositionModel> { positionC, positionA, otherPosition }));
            // Rows were added as b, then c, a; the expected a, b, c order means the list is sorted
            // by name and not by insertion. Type 2 rows are included.
            Assert.Equal(new[] { positionA.id, positionB.id, positionC.id }, PositionDB.GetList(software).Select(x => x.id));
            Assert.Equal(positionA.id, PositionDB.GetInfoByPositinName("a", software).id);
            Assert.Equal(positionB.id, PositionDB.GetInfoByRelationId(positionB.relation_Id).id);
            positionB.name = "d";
            Assert.Equal(1, PositionDB.Update(positionB));
            Assert.Equal("d", PositionDB.GetInfoById(positionB.id).name);
            Assert.Equal(2, PositionDB.DelBySoftwareInformationId(software, 1)); // only type 1 of software
            Assert.Equal(new[] { positionC.id }, PositionDB.GetList(software).Select(x => x.id));
            // otherPosition has the same name "a" and type 1 but survives, so the delete is scoped
            // by software id.
            Assert.Equal(new[] { otherPosition.id }, PositionDB.GetList(otherSoftware).Select(x => x.id));

            var config = new RackConfigModel { id = Ids.New(), software_information_id = software };
            Assert.Equal(1, RackConfigDB.Add(config));
            Assert.Equal(config.id, RackConfigDB.GetInfo(software).id);
            // Moving the config to otherSoftware changes the key that GetInfo finds it by.
            config.software_information_id = otherSoftware;
            Assert.Equal(1, RackConfigDB.Update(config));
            Assert.Equal(config.id, RackConfigDB.GetInfo(otherSoftware).id);

            // The layers are (rack 2, layer 1, +1 s), (rack 1, layer 2, +2 s) and (rack 1, layer
            // 1, +3 s). Either rack-then-layer order or newest-first order gives layer3, layer2,
            // layer1 for the assertion below.
            var layer1 = NewLayer(software, 2, 1, 1);
            var layer2 = NewLayer(software, 1, 2, 2);
            var layer3 = NewLayer(software, 1, 1, 3);
            var otherLayer = NewLayer(otherSoftware, 1, 1, 4);
            Assert.Equal(4, RacksetLayerDB.AddList(new List<RacksetLayerModel> { layer1, layer2, layer3, otherLayer }));
            Assert.Equal(new[] { layer3.id, layer2.id, layer1.id }, RacksetLayerDB.GetList(software).Select(x => x.id));
            layer1.rack_layer = 5;
            Assert.Equal(1, RacksetLayerDB.Update(layer1));
            Assert.Equal(5, RacksetLayerDB.GetInfodById(layer1.id).rack_layer);
            // A page size of 100000 puts every row of this test on page 1, wherever other rows
            // sort.
            var page = RacksetLayerDB.GetPageData(new Pagination { Current = 1, PageSize = 100000 }, new RacksetLayerModel { software_information_id = otherSoftware });
            var mine = new[] { otherLayer.id, layer3.id, layer2.id, layer1.id };
            Assert.Equal(mine, page.Item1.Select(x => x.id).Where(mine.Contains)); // condition ignored, newest first
            // 3 counts layer1, layer2 and layer3; otherLayer belongs to otherSoftware and is kept.
            Assert.Equal(3, RacksetLayerDB.DelBySoftwareInformationId(software));
            Assert.Empty(RacksetLayerDB.GetList(software));
            Assert.Single(RacksetLayerDB.GetList(otherSoftware));
        }

        [Fact]
        public void J20_InstrumentSetup_ArmsSoftwareInnerDevicesGroups()
        {
            string software = Ids.New(), otherSoftware = Ids.New();
            // number and number+1 serve as ids across several tables in this test.
            int number = NewNumber();
            Insert(new DeviceArm { device_arm_id = number, software_information_id = software }, new DeviceArm { device_arm_id = number + 1, software_information_id = software });
            // These rows are inserted in descending id order, so the ascending result expected
            // later shows the list is sorted by id.
            Insert(new SoftwareInformationDevice { id = number + 1, software_information_id = software }, new SoftwareInformationDevice { id = number, software_information_id = software });
            Insert(new MethodGroup { method_group_id = number + 1 }, new MethodGroup { method_group_id = number });
            // is_available carries number so GetSoftwareInformationDataFromdb(number) can find
            // this row; the test expects that lookup to key on is_available.
            Insert(new SoftwareInformation { software_information_id = software, software_device_number = "d" + software, is_available = number });

            // The arm list is sorted here because this test doesn't assert its order.
            Assert.Equal(new[] { number, number + 1 }, DeviceArmDB.GetDeviceArmFromdb(software).Select(x => x.device_arm_id).OrderBy(x => x));
            Assert.Equal(1, DeviceArmDB.UpdateDeviceIntodb(new DeviceArm { device_arm_id = number, software_information_id = otherSoftware }));
            Assert.Equal(number, DeviceArmDB.GetDeviceArmFromdb(otherSoftware).Single().device_arm_id);

            var information = SoftwareInformationDB.GetSoftwareInformationDataFromdb(number);
            Assert.Equal(("d" + software, software), (information.software_device_number, information.software_information_id));
            information.is_available = number + 1;
            Assert.Equal(1, SoftwareInformationDB.Update(information));
            // After is_available changes to number+1, a lookup by the old value is expected to
            // return null.
            Assert.Null(SoftwareInformationDB.GetSoftwareInformationDataFromdb(number));
            Assert.Equal(software, SoftwareInformationDB.GetSoftwareInformationDataFromdb(number + 1).software_information_id);

            Assert.Equal(new[] { number, number + 1 }, SoftwareInnerDeviceDB.GetSoftDeviceData(software).Select(x => x.id));
            Assert.Equal(1, SoftwareInnerDeviceDB.Update(new SoftwareInformationDevice { id = number, software_information_id = otherSoftware }));
            Assert.Equal(number, SoftwareInnerDeviceDB.GetSoftDeviceData(otherSoftware).Single().id);

            // The method group table is shared, so only this test's two ids are kept; they were
            // inserted as number+1, then number, and are expected in ascending order.
            Assert.Equal(new[] { number, number + 1 }, MethodGroupDB.GetMethodGroupFromdb().Select(x => x.method_group_id).Where(x => x == number || x == number + 1));
        }

        [Fact]
        public void J21_Methods_ActiveAndByDeviceNumberWithDeviceConfigs()
        {
            int number = NewNumber();
            string software = Ids.New(), otherSoftware = Ids.New(), deviceNumber = "dev" + software, project = Ids.New();
            Method NewMethod(int id, int status) => new Method { method_id = id, method_name = "m" + id, method_status = status };
            // Config ids are the int as a string, and ProjectId ties every config to project.
            DeviceConfigModel NewConfig(int id, int view, int state) => new DeviceConfigModel { Id = id.ToString(), Name = "c" + id, ProjectId = project, ViewType = view, DisableState = state, CreateTime = DateTime.Now, EquipmentImg = "img" };
            // number+2 is the only method with status 0.
            Insert(NewMethod(number + 1, 1), NewMethod(number + 2, 0), NewMethod(number, 1));
            Insert(new SoftwareInformation { software_information_id = software, software_device_number = deviceNumber }, new SoftwareInformation { software_information_id = otherSoftware, software_device_number = "x" + deviceNumber });
            // Only config number+3 has both ViewType 1 and DisableState 1; +4 differs in view and
            // +5 in state.
            Insert(NewConfig(number + 3, 1, 1), NewConfig(number + 4, 0, 1), NewConfig(number + 5, 1, 0));
            // software is linked to number+1 and number+2; number goes only to otherSoftware.
            Link(software, number + 1);
            Link(software, number + 2);
            Link(otherSoftware, number);

            // The parameterless list is expected to return only status-1 methods, so number+2
            // drops out.
            Assert.Equal(new[] { number, number + 1 }, MethodDB.GetMethodFromdb().Select(x => x.method_id).Where(x => x >= number && x <= number + 2));
            // Static shared state; it must be set before the device-number query so the configs
            // with ProjectId project are picked up, and it stays set after this test.
            Shared.SoftwareInformation = new SoftwareInformation { software_information_id = project };
            var methods = MethodDB.GetMethodFromdb(deviceNumber);
            // number+1 is linked and active; number+2 is linked but has status 0; number is linked
            // only to otherSoftware; config number+3 is appended after the linked methods.
            Assert.Equal(new[] { number + 1, number + 3 }, methods.Select(x => x.method_id));
            Assert.Equal(("m" + (number + 1), 1), (methods[0].method_name, methods[0].method_status));
            // A config is expected to map its name into both method_name and method_content and
            // its image into method_ico, with status, group, support and type all 1.
            Assert.Equal(("c" + (number + 3), "c" + (number + 3), "img", 1, 1, 1, 1), (methods[1].method_name, methods[1].method_content, methods[1].method_ico, methods[1].method_status, methods[1].method_group_id, methods[1].method_support, methods[1].method_type));
            // Passing false is expected to leave the configs out, so only the linked, active
            // method remains.
            Assert.Equal(new[] { number + 1 }, MethodDB.GetMethodFromdb(deviceNumber, false).Select(x => x.method_id));
        }

        /// <summary>
        /// Writes a software-to-method link row with raw parameterised SQL on the mysqlstring
        /// connection; the connection is disposed after the one insert.
        /// </summary>
        static void Link(string software, int method)
        {
            using (var connection = new MySqlConnection(ConfigurationManager.AppSettings["mysqlstring"]))
            {
                connection.Open();
                var command = new MySqlCommand("INSERT INTO softwarersmethod (software_information_id, method_id) VALUES (@s, @m)", connection);
                command.Parameters.AddWithValue("@s", software);
                command.Parameters.AddWithValue("@m", method);
                command.ExecuteNonQuery();
            }
        }
    }
}
