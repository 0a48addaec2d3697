/*
 * Tests of the manager that need no dialog: the link LoadLink hands to the serializer, copying a
 * link, and how stage progress is shown on the host progress window. Recording fakes stand in for
 * the serializer and the host progress.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.REX.Framework;
using Xunit;

namespace REX.ModelSynch.Tests
{
    public class ManagerTests
    {
        /// <summary>
        /// Keeps the link it is handed and leaves it unchanged, so the test sees what LoadLink
        /// built.
        /// </summary>
        private class RecordingSerializer : ISynchLinkSerializer
        {
            internal SynLink Loaded;
            public void LoadSynchLink(ref SynLink link) { Loaded = link; }
            public void SaveSynchLink(SynLink link) { }
        }

        private class RecordingProgress : IREXProgress
        {
            internal List<string> Texts = new List<string>();
            public string Header { get; set; }
            public int Position { get; set; }
            public int Steps { get; set; }
            public void Show(IWin32Window owner) { }
            public void Hide() { }
            /// <summary>
            /// Records each text with the position and step count at the moment of the call.
            /// </summary>
            public void Step(string text) { Texts.Add(text + " " + Position + "/" + Steps); }
        }

        [Fact]
        public void LoadLinkHandsTheSerializerADefaultExportLink()
        {
            var serializer = new RecordingSerializer();
            var manager = new SynchronizationManager(serializer);

            // LoadLink builds a default export link with Revit first, Robot second and no element
            // pairs. The same object becomes ActiveLink.
            Assert.True(manager.LoadLink(EnumSynchAppType.eRevit, EnumSynchAppType.eRobot));

            Assert.Same(manager.ActiveLink, serializer.Loaded);
            Assert.Equal(SynLinkType.eExport, serializer.Loaded.Info.Type);
            Assert.Equal(EnumSynchAppType.eRevit, serializer.Loaded.Info.AppInfo1.AppType);
            Assert.Equal(EnumSynchAppType.eRobot, serializer.Loaded.Info.AppInfo2.AppType);
            Assert.Empty(serializer.Loaded.SynArray.Elems);
        }

        [Fact]
        public void ACopiedLinkKeepsPairsOfItsOwn()
        {
            var link = new SynLink(new LinkInfo("", SynLinkType.eExport,
                new SynLinkAppInfo(EnumSynchAppType.eRevit, ""), new SynLinkAppInfo(EnumSynchAppType.eRobot, "")));
            link.SynArray.Elems.Add(new SynchronizationArrayRecord(new RvtUniqueId("r3"), new AsdUniqueId("a3")));

            var copy = new SynLink(link);
            // Clearing the copy leaves the original's one pair, so the copy has a pair list of its
            // own.
            copy.SynArray.Clear();

            Assert.Single(link.SynArray.Elems);
        }

        [Fact]
        public void ProgressShowsTheStageTextsOnTheHostProgress()
        {
            var host = new RecordingProgress();
            var progress = new SynchronizationProgress(host, null, new SynchronizationManager(null));

            progress.SetStage(EnumProgressStage.StageLoadingElements, 1);
            progress.Step();
            progress.SetStage(EnumProgressStage.StageUpdateProfiles, 2);
            progress.Step();
            progress.Step();
            // Worked example: the profiles stage has 2 steps, and three Step calls give 1/2, 2/2
            // and 2/2, so the position stops at the step count.
            progress.Step();

            Assert.Equal(new[] { "Loading elements 1/1", "Updating profiles 1/2", "Updating profiles 2/2", "Updating profiles 2/2" }, host.Texts);
        }
    }
}
