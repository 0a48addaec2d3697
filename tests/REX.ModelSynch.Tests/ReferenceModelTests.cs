/*
 * Round-trips a sample reference model through BinaryFormatter and checks that the item counts and
 * the cross-references between items survive. It then checks that MergeLevels folds a nearly equal
 * level into another one and redirects the items that pointed at the dropped level.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using REX.ModelSynch.Model;
using Xunit;

namespace REX.ModelSynch.Tests
{
    public class ReferenceModelTests
    {
        [Fact]
        public void SavedModelComesBackWithItsSharedReferences()
        {
            ReferenceModel model = SampleModels.Build(UidType.eUidRevit, "r");

            var stream = new MemoryStream();
            // The whole object graph is serialized in one call, so level and opening objects
            // shared by several items are written once and come back as single instances, which
            // the Assert.Same checks depend on.
            new BinaryFormatter().Serialize(stream, model);
            // Rewinds the stream so deserialization starts at the beginning of what was written
            // rather than at its end.
            stream.Position = 0;
            var restored = (ReferenceModel)new BinaryFormatter().Deserialize(stream);

            Assert.Equal(2, restored.SizeLevel());
            Assert.Equal(2, restored.SizeFamInst());
            Assert.Equal(1, restored.SizeWall());
            Assert.Equal(1, restored.SizeFloor());
            Assert.Equal(1, restored.SizeOpenings());
            Assert.Equal(1, restored.SizeGroups());
            // The beam is looked up by its id, "r3" as built by SampleModels with prefix "r".
            var beam = (RefBeam)restored.GetElemFromUnId(new RvtUniqueId("r3"));
            Assert.Same(restored.GetLevel(1), beam.baseLevel.LevelRef);
            Assert.Same(restored.GetLevel(0), restored.GetWall(0).baseConstraint.LevelRef);
            Assert.Same(restored.GetOpening(0), restored.GetWall(0).openingsArray[0].OpeningRef);
            Assert.Equal("IPE 200", beam.SectionFT.ft.FamilyName);
        }

        [Fact]
        public void MergeLevelsFoldsCloseLevelsIntoTheFirst()
        {
            var model = new ReferenceModel();
            RefLevel kept = SampleModels.NewLevel(UidType.eUidAsd, "1", 3.0);
            RefLevel close = SampleModels.NewLevel(UidType.eUidAsd, "2", 3.00005);
            RefLevel other = SampleModels.NewLevel(UidType.eUidAsd, "3", 6.0);
            // close also lies within the tolerance of this kept level
            RefLevel near = SampleModels.NewLevel(UidType.eUidAsd, "4", 3.00012);
            // Levels are added as kept, near, other, close. Close comes after both levels it is
            // within tolerance of, and the test expects it to fold into kept, the first in order.
            // Near is 0.00012 from kept and stays a level of its own.
            model.Add(kept);
            model.Add(near);
            model.Add(other);
            model.Add(close);
            var beam = new RefBeam();
            beam.baseLevel.LevelRef = close;
            model.Add(beam);
            var wall = new RefWall();
            wall.baseConstraint.LevelRef = other;
            model.Add(wall);

            model.MergeLevels();

            // Only close is removed. The beam, which pointed at it, must now point at kept, while
            // the wall's reference to other is untouched.
            Assert.Equal(new[] { kept, near, other }, model.LevelArr);
            Assert.Same(kept, beam.baseLevel.LevelRef);
            Assert.Same(other, wall.baseConstraint.LevelRef);
        }
    }
}
