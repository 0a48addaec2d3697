using REX.ModelSynch.Model;
using Xunit;

namespace REX.ModelSynch.Tests
{
    public class ComparerTests
    {
        private static SynchronizationManager Manager(ReferenceModel baseModel, ReferenceModel targetModel)
        {
            var manager = new SynchronizationManager(null);
            manager.ActiveLink = new SynLink(new LinkInfo("", SynLinkType.eExport,
                new SynLinkAppInfo(EnumSynchAppType.eRevit, ""), new SynLinkAppInfo(EnumSynchAppType.eRobot, "")));
            manager.Synchronizer.BaseRefModel = baseModel;
            manager.Synchronizer.TargetRefModel = targetModel;
            return manager;
        }

        private static void Synchronize(SynchronizationManager manager, EnumSynchronizationMode mode)
        {
            manager.SynSetup.SynchMode = mode;
            manager.Synchronizer.Comparer.CompareModels();
            manager.Synchronizer.Comparer.SetDefaultSynchMode(mode);
            manager.Synchronizer.Comparer.Synchronize();
        }

        [Fact]
        public void UpdateFromReplacesALinkedLevelInTheBaseModel()
        {
            var baseModel = new ReferenceModel();
            baseModel.Add(SampleModels.NewLevel(UidType.eUidRevit, "r1", 3.0));
            var targetModel = new ReferenceModel();
            RefLevel targetLevel = SampleModels.NewLevel(UidType.eUidAsd, "a1", 4.0);
            targetModel.Add(targetLevel);
            SynchronizationManager manager = Manager(baseModel, targetModel);
            manager.ActiveLink.SynArray.Levels.Add(new SynchronizationArrayRecord(new RvtUniqueId("r1"), new AsdUniqueId("a1")));

            Synchronize(manager, EnumSynchronizationMode.eUpdateFrom);

            Assert.Equal(4.0, baseModel.GetLevel(0).m_elevation);
            Assert.True(baseModel.GetLevel(0).UpdateLevels);
            Assert.True(baseModel.GetLevel(0).UnId.IsEqual(new RvtUniqueId("r1")));
            Assert.Same(targetLevel, targetModel.GetLevel(0));
        }

        [Fact]
        public void ATargetLevelThatFailedToBeCreatedIsNotLinked()
        {
            var baseModel = new ReferenceModel();
            baseModel.Add(SampleModels.NewLevel(UidType.eUidRevit, "r1", 3.0));
            var targetModel = new ReferenceModel();
            SynchronizationManager manager = Manager(baseModel, targetModel);
            Synchronize(manager, EnumSynchronizationMode.eSendTo);
            // the target application gave the new level an id but reported the creation failed
            RefLevel created = targetModel.GetLevel(0);
            created.UnId = new AsdUniqueId("a1");
            created.CreationFailed = true;

            var result = new SynchronizationArray();
            manager.Synchronizer.Comparer.GetSynchronizationResult(ref result);

            Assert.Empty(result.Levels);
        }

        [Fact]
        public void RvtUniqueIdIsNullOnlyWithoutText()
        {
            Assert.False(new RvtUniqueId("7a").IsNull());
            Assert.True(new RvtUniqueId("").IsNull());
            Assert.True(new RvtUniqueId((string)null).IsNull());
        }
    }
}
