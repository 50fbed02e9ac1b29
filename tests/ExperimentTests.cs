/*
 * Tests for experiment runs: experiments and their error rows, picked colonies and their filtered
 * pages, run steps and the run log. Get reads one row of any entity through BaseDB.GetList with no
 * limit and no order, and requires exactly one match. Seed makes three colonies under two
 * experiment ids that share a prefix, one day apart in photo time. The page tests then slice these
 * colonies by experiment, time window, barcode and identification.
 */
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
        /// <summary>
        /// Top -1 with a null order returns every match, and Single throws unless exactly one row
        /// passes the filter.
        /// </summary>
        static T Get<T>(Expression<Func<T, bool>> filter) where T : class, new() => BaseDB.GetList(-1, filter, null, default).Single();

        static ExperimentRunChoiceBacteraModel NewColony(string experimentId, string barcode, int identification, int day) => new() { RunChoiceBacteraId = Ids.New(), ExperimentId = experimentId, SourceBarcode = barcode, Identification = identification, TakePhotoTime = new DateTime(2020, 1, day, 10, 0, 0) };

        static ExperimentRunChoiceBacteraModel[] Seed(string prefix) => new[] { NewColony(prefix + "a", "B" + prefix + "1", 1, 1), NewColony(prefix + "b", "B" + prefix + "2", 0, 2), NewColony(prefix + "a", "B" + prefix + "3", 1, 3) };

        /// <summary>
        /// Identification -1 adds no identification filter: NewFilter(prefix) still returns both
        /// the identified and the unidentified colonies.
        /// </summary>
        static ExperimentRunChoiceBacteraModel NewFilter(string experimentId) => new() { ExperimentId = experimentId, Identification = -1 };

        /// <summary>
        /// Every call resumes with the same status and operation, which the asserts below read back
        /// as 1 and 1.
        /// </summary>
        static void Continue(string id) => ErrorStateDB.Continue(id, ExpStatusEnum.Running, OperationTypeEnum.NodeOperationTypeEnum.Run);

        [Fact]
        public void J7_ExperimentsAndErrors_AddUpdateOldestProcessingAndContinue()
        {
            var experiment = new ExperimentModel { Id = Ids.New(), Status = 3, OperationType = 4 };
            Assert.Equal(1, ExperimentDB.Add(experiment));
            experiment.Status = 5;
            Assert.Equal(1, ExperimentDB.Update(experiment));
            Assert.Equal(5, Get<ExperimentModel>(x => x.Id == experiment.Id).Status);
            // Error rows are read table-wide: these are older than any other test's.
            var baseTime = new DateTime(2001, 1, 1, 0, 0, 7);
            var newer = new ErrorStateModel { Id = Ids.New(), CreateTime = baseTime.AddSeconds(1) };
            var older = new ErrorStateModel { Id = Ids.New(), CreateTime = baseTime };
            Assert.Equal(1, ErrorStateDB.AddErrorState(newer));
            Assert.Equal(1, ErrorStateDB.AddErrorState(older));
            // Oldest first: older, created a second earlier, leads even though it was added
            // second.
            Assert.Equal(new[] { older.Id, newer.Id }, ErrorStateDB.GetInfoListTopNum(2).Select(x => x.Id));
            // Continue restores the experiment and also marks the oldest listed error.
            Continue(experiment.Id);
            var restored = Get<ExperimentModel>(x => x.Id == experiment.Id);
            Assert.Equal((1, 1), (restored.Status, restored.OperationType));
            // Continue set OperationState to 1 on the oldest error.
            Assert.Equal(1, Get<ErrorStateModel>(x => x.Id == older.Id).OperationState);
            // Rows with OperationState 1 drop out of the list, so newer is now first.
            Assert.Equal(newer.Id, ErrorStateDB.GetInfoListTopNum(5).First().Id);
            newer.OperationState = 1;
            Assert.Equal(1, ErrorStateDB.Update(newer));
            // Once newer is marked as well, the top-1 read returns null rather than an empty list.
            Assert.Null(ErrorStateDB.GetInfoListTopNum(1));
        }

        [Fact]
        public void Continue_WithNoProcessingError_StillRestoresExperiment()
        {
            var id = Ids.New();
            ExperimentDB.Add(new ExperimentModel { Id = id });
            Continue(id);
            // Continue sets OperationType to 1 even on an experiment added with default fields.
            Assert.Equal(1, Get<ExperimentModel>(x => x.Id == id).OperationType);
        }

        [Fact]
        public void J8_PickedColonies_AddGetAndPageNewestFirst()
        {
            var prefix = Ids.New();
            var colonies = Seed(prefix);
            foreach (var colony in colonies)
            {
                Assert.Equal(1, ExperimentRunChoiceBacteraDB.Add(colony));
                // Add leaves the very instance it wrote in Shared.ExpChoiceBactera, which is
                // checked by reference.
                Assert.Same(colony, Shared.ExpChoiceBactera);
            }
            var got = ExperimentRunChoiceBacteraDB.GetInfodById(colonies[0].RunChoiceBacteraId);
            // IdentificationName comes back filled in on read for Identification 1, although it
            // was never set when adding.
            Assert.Equal((prefix + "a", "B" + prefix + "1", 1, colonies[0].TakePhotoTime, "已鉴定"), (got.ExperimentId, got.SourceBarcode, got.Identification, got.TakePhotoTime, got.IdentificationName));
            var page = ExperimentRunChoiceBacteraDB.GetPageData(new Pagination { Current = 1, PageSize = 2 }, NewFilter(prefix));
            Assert.Equal(3, page.Item2);
            // Newest photo first: colonies 2 (day 3) and 1 (day 2) fill page 1 of size 2, while
            // the total counts all 3.
            Assert.Equal(new[] { colonies[2].RunChoiceBacteraId, colonies[1].RunChoiceBacteraId }, page.Item1.Select(m => m.RunChoiceBacteraId));
        }

        [Fact]
        public void ChoiceBacteraPage_FiltersAndNoFilterValues_UnknownIdIsNull()
        {
            var prefix = Ids.New();
            var colonies = Seed(prefix);
            foreach (var colony in colonies)
            {
                ExperimentRunChoiceBacteraDB.Add(colony);
            }
            string[] ColonyIds(params int[] indexes) => indexes.Select(i => colonies[i].RunChoiceBacteraId).ToArray();
            void Check(ExperimentRunChoiceBacteraModel filter, params int[] indexes)
            {
                var page = ExperimentRunChoiceBacteraDB.GetPageData(new Pagination { Current = 1, PageSize = 10 }, filter);
                Assert.Equal(ColonyIds(indexes), page.Item1.Select(m => m.RunChoiceBacteraId));
                Assert.Equal(indexes.Length, page.Item2);
            }
            var photoTime = colonies[1].TakePhotoTime;
            // StartTime is inclusive: colonies 1 and 2 are on or after colony 1's photo time,
            // listed newest first.
            Check(new() { ExperimentId = prefix, Identification = -1, StartTime = photoTime }, 2, 1);
            // EndTime is inclusive too, so it keeps colonies 1 and 0.
            Check(new() { ExperimentId = prefix, Identification = -1, EndTime = photoTime }, 1, 0);
            // With both bounds at the same instant, only the colony taken at that instant is left.
            Check(new() { ExperimentId = prefix, Identification = -1, StartTime = photoTime, EndTime = photoTime }, 1);
            // The barcode filter matches part of the value: prefix + 3 finds B + prefix + 3.
            Check(new() { ExperimentId = prefix, Identification = -1, SourceBarcode = prefix + "3" }, 2);
            // Identification 0 keeps only colony 1, the unidentified one.
            Check(new() { ExperimentId = prefix, Identification = 0 }, 1);
            // The experiment id matches part of the value: plain prefix matched both experiments
            // above, while prefix + a narrows the result to colonies 2 and 0.
            Check(NewFilter(prefix + "a"), 2, 0);
            Assert.Null(ExperimentRunChoiceBacteraDB.GetInfodById(Ids.New()));
        }

        [Fact]
        public void J9_RunStepsAndLog_AddUpdateMaxListsGetAndLogInsert()
        {
            string run = Ids.New(), experiment = Ids.New(), otherExperiment = Ids.New();
            // With no step rows for the run, the maximum is 0 rather than null or an exception.
            Assert.Equal(0, ExperimentRunDetailDB.GetMaxStepIndexByRunChoiceBacteraId(run));
            foreach (var (step, stepExperiment) in new[] { (2, experiment), (1, experiment), (3, otherExperiment) })
            {
                Assert.Equal(1, ExperimentRunDetailDB.Add(new ExperimentRunDetailModel { RunChoiceBacteraId = run, StepIndex = step, ExperimentId = stepExperiment }));
            }
            // The maximum spans all of the run's steps, whatever their experiment and whatever
            // order they were added in.
            Assert.Equal(3, ExperimentRunDetailDB.GetMaxStepIndexByRunChoiceBacteraId(run));
            // Filtered by experiment as well and ordered by step, so step 1 comes first even
            // though it was added after step 2.
            Assert.Equal(new[] { 1, 2 }, ExperimentRunDetailDB.GetList(experiment, run).Select(d => d.StepIndex));
            Assert.Equal(new[] { 1, 2, 3 }, ExperimentRunDetailDB.GetList(run).Select(d => d.StepIndex));
            // Update finds the row by run id and step index, so only step 2 changes experiment.
            Assert.Equal(1, ExperimentRunDetailDB.Update(new ExperimentRunDetailModel { RunChoiceBacteraId = run, StepIndex = 2, ExperimentId = otherExperiment }));
            Assert.Equal(otherExperiment, ExperimentRunDetailDB.GetInfodById(run, 2).ExperimentId);
            Assert.Equal(experiment, ExperimentRunDetailDB.GetInfodById(run, 1).ExperimentId);
            // An unused step index gives null.
            Assert.Null(ExperimentRunDetailDB.GetInfodById(run, 9));
            var log = new ExperimentRunLog { Id = Ids.New(), Status = 2, OperationType = 3 };
            Assert.Equal(1, ExperimentRunLogDB.AddExperimentRunLogIntodb(log));
            var logged = Get<ExperimentRunLog>(x => x.Id == log.Id);
            Assert.Equal((2, 3), (logged.Status, logged.OperationType));
            // The log row goes to its own table, so no experiment carries its id.
            Assert.Empty(BaseDB.GetList<ExperimentModel>(-1, x => x.Id == log.Id, null, default));
        }
    }
}
