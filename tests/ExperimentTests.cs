using System;
using System.Linq;
using System.Linq.Expressions;
using DataEntity;
using DataEntity.Page;
using DataEntity.Share;
using DataRWDAL.Base;
using HxEnum;
using LandaRa.XDAL;
using Xunit;

namespace DataRWDAL.Tests
{
    public class ExperimentTests
    {
        static T Get<T>(Expression<Func<T, bool>> w) where T : class, new() => BaseDB.GetList(-1, w, null, default).Single();

        static ExperimentRunChoiceBacteraModel C(string e, string bc, int idf, int day) => new() { RunChoiceBacteraId = Ids.New(), ExperimentId = e, SourceBarcode = bc, Identification = idf, TakePhotoTime = new DateTime(2020, 1, day, 10, 0, 0) };

        static ExperimentRunChoiceBacteraModel[] Seed(string x) => new[] { C(x + "a", "B" + x + "1", 1, 1), C(x + "b", "B" + x + "2", 0, 2), C(x + "a", "B" + x + "3", 1, 3) };

        static ExperimentRunChoiceBacteraModel F(string e) => new() { ExperimentId = e, Identification = -1 };

        static void Continue(string id) => ErrorStateDB.Continue(id, ExpStatusEnum.Running, OperationTypeEnum.NodeOperationTypeEnum.Run);

        [Fact]
        public void J7_ExperimentsAndErrors_AddUpdateOldestProcessingAndContinue()
        {
            var e = new ExperimentModel { Id = Ids.New(), Status = 3, OperationType = 4 };
            Assert.Equal(1, ExperimentDB.Add(e));
            e.Status = 5;
            Assert.Equal(1, ExperimentDB.Update(e));
            Assert.Equal(5, Get<ExperimentModel>(x => x.Id == e.Id).Status);
            // Error rows are read table-wide: these are older than any other test's.
            var t0 = new DateTime(2001, 1, 1, 0, 0, 7);
            var a = new ErrorStateModel { Id = Ids.New(), CreateTime = t0.AddSeconds(1) };
            var b = new ErrorStateModel { Id = Ids.New(), CreateTime = t0 };
            Assert.Equal(1, ErrorStateDB.AddErrorState(a));
            Assert.Equal(1, ErrorStateDB.AddErrorState(b));
            Assert.Equal(new[] { b.Id, a.Id }, ErrorStateDB.GetInfoListTopNum(2).Select(x => x.Id));
            Continue(e.Id);
            var r = Get<ExperimentModel>(x => x.Id == e.Id);
            Assert.Equal((1, 1), (r.Status, r.OperationType));
            Assert.Equal(1, Get<ErrorStateModel>(x => x.Id == b.Id).OperationState);
            Assert.Equal(a.Id, ErrorStateDB.GetInfoListTopNum(5).First().Id);
            a.OperationState = 1;
            Assert.Equal(1, ErrorStateDB.Update(a));
            Assert.Null(ErrorStateDB.GetInfoListTopNum(1));
        }

        [Fact]
        public void Continue_WithNoProcessingError_StillRestoresExperiment()
        {
            var id = Ids.New();
            ExperimentDB.Add(new ExperimentModel { Id = id });
            Continue(id);
            Assert.Equal(1, Get<ExperimentModel>(x => x.Id == id).OperationType);
        }

        [Fact]
        public void J8_PickedColonies_AddGetAndPageNewestFirst()
        {
            var x = Ids.New();
            var c = Seed(x);
            foreach (var m in c) { Assert.Equal(1, ExperimentRunChoiceBacteraDB.Add(m)); Assert.Same(m, Shared.ExpChoiceBactera); }
            var g = ExperimentRunChoiceBacteraDB.GetInfodById(c[0].RunChoiceBacteraId);
            Assert.Equal((x + "a", "B" + x + "1", 1, c[0].TakePhotoTime, "已鉴定"), (g.ExperimentId, g.SourceBarcode, g.Identification, g.TakePhotoTime, g.IdentificationName));
            var p = ExperimentRunChoiceBacteraDB.GetPageData(new Pagination { Current = 1, PageSize = 2 }, F(x));
            Assert.Equal(3, p.Item2);
            Assert.Equal(new[] { c[2].RunChoiceBacteraId, c[1].RunChoiceBacteraId }, p.Item1.Select(m => m.RunChoiceBacteraId));
        }

        [Fact]
        public void ChoiceBacteraPage_FiltersAndNoFilterValues_UnknownIdThrows()
        {
            var x = Ids.New();
            var c = Seed(x);
            foreach (var m in c) ExperimentRunChoiceBacteraDB.Add(m);
            string[] I(params int[] k) => k.Select(i => c[i].RunChoiceBacteraId).ToArray();
            void Check(ExperimentRunChoiceBacteraModel f, params int[] k)
            {
                var r = ExperimentRunChoiceBacteraDB.GetPageData(new Pagination { Current = 1, PageSize = 10 }, f);
                Assert.Equal(I(k), r.Item1.Select(m => m.RunChoiceBacteraId));
                Assert.Equal(k.Length, r.Item2);
            }
            var t = c[1].TakePhotoTime;
            Check(new() { ExperimentId = x, Identification = -1, StartTime = t }, 2, 1);
            Check(new() { ExperimentId = x, Identification = -1, EndTime = t }, 1, 0);
            Check(new() { ExperimentId = x, Identification = -1, StartTime = t, EndTime = t }, 1);
            Check(new() { ExperimentId = x, Identification = -1, SourceBarcode = x + "3" }, 2);
            Check(new() { ExperimentId = x, Identification = 0 }, 1);
            Check(F(x + "a"), 2, 0);
            Assert.Throws<NullReferenceException>(() => ExperimentRunChoiceBacteraDB.GetInfodById(Ids.New()));
        }

        [Fact]
        public void J9_RunStepsAndLog_AddUpdateMaxListsGetAndLogInsert()
        {
            string r = Ids.New(), e = Ids.New(), e2 = Ids.New();
            Assert.Equal(0, ExperimentRunDetailDB.GetMaxStepIndexByRunChoiceBacteraId(r));
            foreach (var (s, ex) in new[] { (2, e), (1, e), (3, e2) })
                Assert.Equal(1, ExperimentRunDetailDB.Add(new ExperimentRunDetailModel { RunChoiceBacteraId = r, StepIndex = s, ExperimentId = ex }));
            Assert.Equal(3, ExperimentRunDetailDB.GetMaxStepIndexByRunChoiceBacteraId(r));
            Assert.Equal(new[] { 1, 2 }, ExperimentRunDetailDB.GetList(e, r).Select(d => d.StepIndex));
            Assert.Equal(new[] { 1, 2, 3 }, ExperimentRunDetailDB.GetList(r).Select(d => d.StepIndex));
            Assert.Equal(1, ExperimentRunDetailDB.Update(new ExperimentRunDetailModel { RunChoiceBacteraId = r, StepIndex = 2, ExperimentId = e2 }));
            Assert.Equal(e2, ExperimentRunDetailDB.GetInfodById(r, 2).ExperimentId);
            Assert.Equal(e, ExperimentRunDetailDB.GetInfodById(r, 1).ExperimentId);
            Assert.Null(ExperimentRunDetailDB.GetInfodById(r, 9));
            var l = new ExperimentRunLog { Id = Ids.New(), Status = 2, OperationType = 3 };
            Assert.Equal(1, ExperimentRunLogDB.AddExperimentRunLogIntodb(l));
            var m = Get<ExperimentModel>(x => x.Id == l.Id);
            Assert.Equal((2, 3), (m.Status, m.OperationType));
        }
    }
}
