/*
 * Tests of the comparer and the reference items. Each synchronization test builds a base and a
 * target reference model, pairs items by id in the active link, runs comparison and
 * synchronization in one mode, and then checks the models or the id pairs that synchronization
 * returns. The other tests call Compare, MakeClone and IsNull on single items.
 */
using System.Collections.Generic;
using REX.ModelSynch.Data;
using REX.ModelSynch.Model;
using REX.Common.Geometry;
using Xunit;

namespace REX.ModelSynch.Tests
{
    public class ComparerTests
    {
        /// <summary>
        /// Makes a manager with no serializer and a Revit-to-Robot export link. Both models are set
        /// straight on its synchronizer, so no application document is read.
        /// </summary>
        private static SynchronizationManager Manager(ReferenceModel baseModel, ReferenceModel targetModel)
        {
            var manager = new SynchronizationManager(null);
            manager.ActiveLink = new SynLink(new LinkInfo("", SynLinkType.eExport,
                new SynLinkAppInfo(EnumSynchAppType.eRevit, ""), new SynLinkAppInfo(EnumSynchAppType.eRobot, "")));
            manager.Synchronizer.BaseRefModel = baseModel;
            manager.Synchronizer.TargetRefModel = targetModel;
            return manager;
        }

        /// <summary>
        /// Runs the comparer the way a run without dialogs would. The mode is stored in the setup
        /// and also given to the comparer as the default, between CompareModels and Synchronize.
        /// </summary>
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
            // This pair makes the comparer match r1 with a1. Without it the two levels would be
            // unrelated items.
            manager.ActiveLink.SynArray.Levels.Add(new SynchronizationArrayRecord(new RvtUniqueId("r1"), new AsdUniqueId("a1")));

            Synchronize(manager, EnumSynchronizationMode.eUpdateFrom);

            // The elevation 3.0 became the target's 4.0, the level is flagged for update, and it
            // still carries its own Revit id r1.
            Assert.Equal(4.0, baseModel.GetLevel(0).m_elevation);
            Assert.True(baseModel.GetLevel(0).UpdateLevels);
            Assert.True(baseModel.GetLevel(0).UnId.IsEqual(new RvtUniqueId("r1")));
            // The target holds the very same level object, so update-from did not replace anything
            // there.
            Assert.Same(targetLevel, targetModel.GetLevel(0));
        }

        [Fact]
        public void ATargetLevelThatFailedToBeCreatedIsNotLinked()
        {
            var baseModel = new ReferenceModel();
            baseModel.Add(SampleModels.NewLevel(UidType.eUidRevit, "r1", 3.0));
            var targetModel = new ReferenceModel();
            SynchronizationManager manager = Manager(baseModel, targetModel);
            // Sending a base level to an empty target adds a new level to the target model, which
            // GetLevel(0) reads next.
            Synchronize(manager, EnumSynchronizationMode.eSendTo);
            // the target application gave the new level an id but reported the creation failed
            RefLevel created = targetModel.GetLevel(0);
            created.UnId = new AsdUniqueId("a1");
            created.CreationFailed = true;

            // The result holds the id pairs to keep in the link. A level whose creation failed
            // gets no pair, even though it now has an id.
            var result = new SynchronizationArray();
            manager.Synchronizer.Comparer.GetSynchronizationResult(ref result);

            Assert.Empty(result.Levels);
        }

        [Fact]
        public void ComparisonsSeeIntegerConstraintsOpeningShapesAndFoundations()
        {
            var diffs = new List<EnumDiff>();
            var wall = new RefWall();
            wall.topConstraint.SetParameter(2);
            var otherWall = new RefWall();
            otherWall.topConstraint.SetParameter(2);
            Assert.Equal(EnumCompareResult.eCmpResEqual, wall.Compare(otherWall, ref diffs));
            otherWall.topConstraint.SetParameter(3);
            // Top constraints of 2 and 3 differ, and that difference is reported as one level
            // diff.
            Assert.Equal(EnumCompareResult.eCmpResDifferent, wall.Compare(otherWall, ref diffs));
            Assert.Equal(EnumDiff.eDiffLevels, Assert.Single(diffs));

            diffs.Clear();
            // A level compared with a wall is different, and no diff is added: the list is still
            // empty when the openings are checked.
            Assert.Equal(EnumCompareResult.eCmpResDifferent, new RefLevel().Compare(wall, ref diffs));
            // Two floor types that differ only in the foundation flag compare as different.
            Assert.Equal(EnumCompareResult.eCmpResDifferent, new DataFloorType { IsFundation = true }.Compare(new DataFloorType()));

            RefOpening opening = Opening(2.0);
            RefOpening otherOpening = Opening(2.0);
            Assert.Equal(EnumCompareResult.eCmpResEqual, opening.Compare(otherOpening, ref diffs));
            // The comparison left the outline of the opening at its height of 2.0.
            Assert.Equal(2.0, opening.curveArray.GetSegment(0).FirstPoint.z);
            otherOpening.UnconnectedHeight = 3.0;
            // Changing only the unconnected height, from 2.0 to 3.0, is reported as a single
            // geometry diff.
            Assert.Equal(EnumCompareResult.eCmpResDifferent, opening.Compare(otherOpening, ref diffs));
            Assert.Equal(EnumDiff.eDiffGeometry, Assert.Single(diffs));
        }

        /// <summary>
        /// Opening with an unconnected height of 2.0 and one straight segment from (0,0,z) to
        /// (1,0,z).
        /// </summary>
        private static RefOpening Opening(double z)
        {
            var opening = new RefOpening { UnconnectedHeight = 2.0 };
            var line = new SynLine();
            line.FirstPoint = new REXxyz(0, 0, z);
            line.LastPoint = new REXxyz(1, 0, z);
            opening.curveArray.AddSegment(line);
            return opening;
        }

        [Fact]
        public void ClonesKeepTheIdAndOwnTheirData()
        {
            RefLevel level = SampleModels.NewLevel(UidType.eUidRevit, "r1", 3.0);
            var levelClone = (RefLevel)level.MakeClone();
            levelClone.m_elevation = 4.0;
            Assert.Equal(3.0, level.m_elevation);
            Assert.True(levelClone.UnId.IsEqual(level.UnId));

            RefOpening opening = Opening(0.0);
            opening.UnId = new RvtUniqueId("r5");
            var openingClone = (RefOpening)opening.MakeClone();
            openingClone.curveArray.AddSegment(new SynLine());
            openingClone.rectangle[0].x = 1.0;
            openingClone.BaseConstraint.Offset = 1.0;
            Assert.Equal(1, opening.curveArray.Size());
            Assert.Equal(0.0, opening.rectangle[0].x);
            Assert.Equal(0.0, opening.BaseConstraint.Offset);
            Assert.True(openingClone.UnId.IsEqual(opening.UnId));

            var group = new RefGroup { UnId = new RvtUniqueId("r8") };
            Assert.True(((RefGroup)group.MakeClone()).UnId.IsEqual(group.UnId));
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
