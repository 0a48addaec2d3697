/*
 * Drives the host example's Program.Main end to end on files in a fresh temp folder. The first
 * three arguments are a base document written from SampleModels, a target document and a link
 * file. Each run first registers an answer for the setup form, then calls Main, and the tests read
 * the documents back with BinaryFormatter to compare counts, ids and shared references. Tests
 * chain several runs, editing the saved base or target in between, to cover sending, updating,
 * repeated runs, picking a file and file exchange.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using REX.ModelSynch.Model;
using Xunit;

namespace REX.ModelSynch.Tests
{
    /// <summary>
    /// Runs the host example on documents of the stand-in modules, answering its dialogs.
    /// </summary>
    public class SynchronizationTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder and never
        /// sees another test's documents.
        /// </summary>
        private readonly string Folder = Path.Combine(Path.GetTempPath(), "rex-" + Guid.NewGuid().ToString("N"));
        private string BaseDoc { get { return Path.Combine(Folder, "base.rvt"); } }
        private string TargetDoc { get { return Path.Combine(Folder, "target.rtd"); } }
        private string LinkFile { get { return Path.Combine(Folder, "link.txt"); } }

        public SynchronizationTests()
        {
            Directory.CreateDirectory(Folder);
            // Each test starts from a base holding the Build model with Revit ids "r1" to "r8",
            // and with no target or link file.
            Write(BaseDoc, SampleModels.Build(UidType.eUidRevit, "r"));
        }

        public void Dispose()
        {
            // Deletes recursively, which also removes the target and link files the runs wrote.
            Directory.Delete(Folder, true);
        }

        private static ReferenceModel Read(string path)
        {
            using (var stream = File.OpenRead(path))
                return (ReferenceModel)new BinaryFormatter().Deserialize(stream);
        }

        private static void Write(string path, ReferenceModel model)
        {
            using (var stream = File.Create(path))
                new BinaryFormatter().Serialize(stream, model);
        }

        /// <summary>
        /// Starts the example and answers the setup dialog with the mode and the use-file box.
        /// </summary>
        private int Run(bool update, bool useFile = false, params string[] more)
        {
            // Registered before Main is called. The handler selects the mode radio button, sets
            // the use-file box and clicks OK.
            Dialogs.Answer<Form>(form =>
            {
                Dialogs.Find<RadioButton>(form, update ? "radioUpdateFrom" : "radioSendModelTo").Checked = true;
                Dialogs.Find<CheckBox>(form, "cbUseFile").Checked = useFile;
                Dialogs.Find<Button>(form, "buttonOK").PerformClick();
            });
            // Extra arguments, if any, follow the three document paths.
            return HostExample.Program.Main(new[] { BaseDoc, TargetDoc, LinkFile }.Concat(more).ToArray());
        }

        private static string[] Ids(ReferenceModel model)
        {
            // Lists levels, family instances, walls, floors and openings, in that order, as
            // "type:id"; groups are left out. For the Build model, indices 0 and 1 are the levels
            // and index 2 is the beam, which later tests rely on.
            return model.LevelArr.Cast<RefElementBase>()
                .Concat(Enumerable.Range(0, model.SizeFamInst()).Select(i => model.GetFamInstance(i)))
                .Concat(Enumerable.Range(0, model.SizeWall()).Select(i => model.GetWall(i)))
                .Concat(Enumerable.Range(0, model.SizeFloor()).Select(i => model.GetFloor(i)))
                .Concat(Enumerable.Range(0, model.SizeOpenings()).Select(i => model.GetOpening(i)))
                .Select(item => item.UnId.Type() + ":" + item.UnId.AsString()).ToArray();
        }

        [Fact]
        public void SendToCreatesTheBaseItemsOnTheTargetAndStoresTheirPairs()
        {
            Assert.Equal(0, Run(false));

            ReferenceModel target = Read(TargetDoc);
            Assert.Equal(2, target.SizeLevel());
            Assert.Equal(2, target.SizeFamInst());
            Assert.Equal(1, target.SizeWall());
            Assert.Equal(1, target.SizeFloor());
            Assert.Equal(1, target.SizeOpenings());
            Assert.Equal(1, target.SizeGroups());
            // Every target item gets an Asd id, so none of the base's Revit ids are carried over.
            Assert.All(Ids(target), id => Assert.StartsWith("eUidAsd:", id));
            Assert.Same(target.GetOpening(0), target.GetWall(0).openingsArray[0].OpeningRef);
            Assert.Same(target.GetLevel(1), ((RefBeam)target.GetFamInstance(0)).baseLevel.LevelRef);
            Assert.Same(target.GetFamInstance(0), target.GetGroup(0).GetElementFromGroup(0));
            string[] link = File.ReadAllLines(LinkFile);
            // There is one link line per paired item, with the kind first: two levels, one opening
            // and four elements (beam, column, wall, floor). The group gets no line.
            Assert.Equal(new[] { "Levels", "Levels", "Openings", "Elems", "Elems", "Elems", "Elems" },
                link.Select(line => line.Split('\t')[0]));
            // Fields are tab-separated: the kind, then the base id type and id, then the target id
            // type and id. Here the beam "r3" is paired with the target's first family instance.
            Assert.Contains("Elems\teUidRevit\tr3\teUidAsd\t" + target.GetFamInstance(0).UnId.AsString(), link);
        }

        [Fact]
        public void UpdateFromBringsTheBaseInLineWithTheTarget()
        {
            Run(false);
            ReferenceModel target = Read(TargetDoc);
            // The target is edited between the runs: the second level goes from 3.0 to 4.0 and the
            // beam's section changes to "IPE 300".
            target.GetLevel(1).m_elevation = 4.0;
            SampleModels.SetSection(target.GetFamInstance(0), "IPE 300");
            Write(TargetDoc, target);

            Assert.Equal(0, Run(true));

            ReferenceModel baseModel = Read(BaseDoc);
            Assert.Equal(4.0, baseModel.GetLevel(1).m_elevation);
            Assert.Equal("IPE 300", baseModel.GetFamInstance(0).SectionFT.ft.FamilyName);
            // The beam keeps its Revit id "r3" on the base, so the update edits the paired item
            // instead of replacing it.
            Assert.Equal("eUidRevit:r3", Ids(baseModel)[2]);
        }

        [Fact]
        public void RepeatRunKeepsPairsAndCopiesOrErasesWhatChanged()
        {
            Run(false);
            string[] first = Ids(Read(TargetDoc));

            // A second send with nothing changed must leave the target ids unchanged and in the
            // same order, so the stored pairs are reused rather than new items created.
            Assert.Equal(0, Run(false));
            Assert.Equal(first, Ids(Read(TargetDoc)));

            ReferenceModel baseModel = Read(BaseDoc);
            SampleModels.SetSection(baseModel.GetFamInstance(0), "IPE 300");
            Write(BaseDoc, baseModel);
            Run(false);
            ReferenceModel target = Read(TargetDoc);
            // After the base beam's section changes, the target keeps all its ids and only the new
            // section is copied.
            Assert.Equal(first, Ids(target));
            Assert.Equal("IPE 300", target.GetFamInstance(0).SectionFT.ft.FamilyName);

            // The new base holds every item except the beam and the group, so the expected target
            // ids are first without index 2, the beam.
            var without = new ReferenceModel();
            baseModel.LevelArr.ForEach(without.Add);
            without.Add(baseModel.GetFamInstance(1));
            without.Add(baseModel.GetWall(0));
            without.Add(baseModel.GetFloor(0));
            without.Add(baseModel.GetOpening(0));
            Write(BaseDoc, without);
            Run(false);
            Assert.Equal(first.Where((id, i) => i != 2), Ids(Read(TargetDoc)));
        }

        [Fact]
        public void UseFileLoadsTheDocumentPickedInTheOpenDialog()
        {
            string other = Path.Combine(Folder, "other.rtd");
            Write(other, new ReferenceModel());
            string[] filters = null;
            EventHandler pick = null;
            // Application.Idle fires while the open-file dialog runs its message loop. The handler
            // returns until a matching form is visible, then unsubscribes itself so it acts only
            // once.
            pick = (sender, e) =>
            {
                // the runtime's open-file dialog, a form of its own
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Namespace == "System.Windows.Forms");
                if (dialog == null)
                    return;
                Application.Idle -= pick;
                ComboBox[] boxes = Controls(dialog).OfType<ComboBox>().ToArray();
                // Records every combo box's text so the test can check the file-type filter that
                // was offered.
                filters = boxes.Select(box => box.Text).ToArray();
                // The single editable combo box is the file-name field; putting the full path of
                // other there and clicking Open selects it.
                boxes.Single(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = other;
                Controls(dialog).OfType<Button>().Single(button => button.Text == "Open").PerformClick();
            };
            Application.Idle += pick;

            Assert.Equal(0, Run(false, true));

            Assert.Contains("Supported Files (*.rtd)", filters);
            Assert.Equal(2, Read(other).SizeFamInst());
            // With the use-file box set, the model goes into the picked file, shown by its two
            // family instances, and target.rtd is never written.
            Assert.False(File.Exists(TargetDoc));
        }

        private static System.Collections.Generic.IEnumerable<Control> Controls(Control parent)
        {
            // Flattens the control tree recursively, each parent before its children, so controls
            // nested in containers are found too.
            return parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Controls(child)));
        }

        [Fact]
        public void FileExchangeSavesTheBaseAndSynchronizesAFileIntoIt()
        {
            // This test writes into the user's documents folder; the finally block deletes both
            // files even when an assertion fails.
            string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string sent = Path.Combine(personal, "TestModel1.asd");
            string received = Path.Combine(personal, "TestModel6.asd");
            try
            {
                // The arguments "eRevit", "eRobot" and "debug" follow the paths. This run is
                // expected to return 1 and to write the base items to TestModel1.asd.
                Assert.Equal(1, Run(false, false, "eRevit", "eRobot", "debug"));
                Assert.Equal(Ids(Read(BaseDoc)), Ids(Read(sent)));

                // Copying the sent file to TestModel6.asd and emptying the base lets the update
                // read the same items back in.
                File.Copy(sent, received, true);
                Write(BaseDoc, new ReferenceModel());
                Assert.Equal(1, Run(true, false, "eRevit", "eRobot", "debug"));
                ReferenceModel baseModel = Read(BaseDoc);
                Assert.Equal(2, baseModel.SizeFamInst());
                // Base ids have the form "eUidRevit:r…", so no id containing ":r" means no item
                // kept one of the base's former ids.
                Assert.All(Ids(baseModel), id => Assert.DoesNotContain(":r", id));

                // a file holding anything but a model's types is not read
                using (var stream = File.Create(received))
                    new BinaryFormatter().Serialize(stream, new System.Collections.Hashtable());
                // The exception is expected to propagate out of Main to the test rather than
                // becoming a return code.
                Assert.Throws<System.Runtime.Serialization.SerializationException>(() => Run(true, false, "eRevit", "eRobot", "debug"));
            }
            finally
            {
                File.Delete(sent);
                File.Delete(received);
            }
        }
    }
}
