/*
 * Assembles small reference models for the tests. Build fills a new ReferenceModel with levels,
 * structural items, a wall opening and a group, and links them by object reference rather than by
 * id. NewLevel and SetSection are also used directly by tests that edit a saved model and write it
 * again. Ids come from UniqueId.CreateUniqueId, so the kind chooses the id class; with prefix "r"
 * the ids run "r1" to "r8".
 */
using REX.ContentGenerator.Families;
using REX.ModelSynch;
using REX.ModelSynch.Data;
using REX.ModelSynch.Model;

namespace REX.ModelSynch.Tests
{
    /// <summary>
    /// Builds the reference models the tests synchronize and save.
    /// </summary>
    internal static class SampleModels
    {
        /// <summary>
        /// Two levels, a beam, a column, a wall with an opening, a floor and a group of the beam
        /// and the column; every id is the prefix and a number.
        /// </summary>
        internal static ReferenceModel Build(UidType kind, string prefix)
        {
            var model = new ReferenceModel();
            // Levels are added first: GetLevel(0) is the one at 0.0 and GetLevel(1) the one at
            // 3.0, and tests index on this.
            RefLevel level1 = NewLevel(kind, prefix + "1", 0.0);
            RefLevel level2 = NewLevel(kind, prefix + "2", 3.0);
            model.Add(level1);
            model.Add(level2);

            var beam = new RefBeam();
            beam.UnId = UniqueId.CreateUniqueId(kind, prefix + "3");
            // The beam holds the very level object stored in the model, not a copy; tests check
            // this sharing with Assert.Same.
            beam.baseLevel.LevelRef = level2;
            SetSection(beam, "IPE 200");
            model.Add(beam);

            var column = new RefColumn(false);
            column.UnId = UniqueId.CreateUniqueId(kind, prefix + "4");
            column.baseLevel.LevelRef = level1;
            column.topLevel.LevelRef = level2;
            SetSection(column, "HEB 300");
            model.Add(column);

            // The opening is added to the model itself and is also reached from the wall through a
            // DataOpening, so one opening object is reachable two ways.
            var opening = new RefOpening();
            opening.UnId = UniqueId.CreateUniqueId(kind, prefix + "5");
            model.Add(opening);

            var wall = new RefWall();
            wall.UnId = UniqueId.CreateUniqueId(kind, prefix + "6");
            wall.baseConstraint.LevelRef = level1;
            wall.openingsArray.Add(new DataOpening { OpeningRef = opening });
            model.Add(wall);

            var floor = new RefFloor();
            floor.UnId = UniqueId.CreateUniqueId(kind, prefix + "7");
            floor.baseLevel.LevelRef = level2;
            model.Add(floor);

            var group = new RefGroup();
            group.UnId = UniqueId.CreateUniqueId(kind, prefix + "8");
            group.GroupName = "Frame";
            // AddElementToGroup takes its argument by ref, so a local of the base type is needed;
            // it is then reused for the column.
            RefElementBase member = beam;
            group.AddElementToGroup(ref member);
            member = column;
            group.AddElementToGroup(ref member);
            model.Add(group);
            return model;
        }

        internal static RefLevel NewLevel(UidType kind, string id, double elevation)
        {
            var level = new RefLevel();
            level.UnId = UniqueId.CreateUniqueId(kind, id);
            // The name is built from the elevation, so 3.0 gives "Level 3".
            level.LevelName = "Level " + elevation;
            level.m_elevation = elevation;
            return level;
        }

        internal static void SetSection(RefFamilyInstance element, string section)
        {
            // The section and material family types are replaced with new objects rather than
            // edited. The material is always "Steel" with the name "S235".
            element.SectionFT.ft = new REXFamilyType_Section { FamilyName = section };
            element.MaterialFT.ft = new REXFamilyType_Material { FamilyName = "Steel" };
            element.MaterialFT.ft.Parameters.Description.NAME = "S235";
        }
    }
}
