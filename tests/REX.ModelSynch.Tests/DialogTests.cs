/*
 * Drives the library's WinForms dialogs from test code. Dialogs.Answer registers an action before
 * the call that opens a modal dialog. The action runs from that dialog's message loop, once the
 * form is visible, and closes it with a button. Each test checks the layout and texts of a form,
 * the help and about links reaching the extension proxy, what Setup stores on OK or on Cancel, and
 * how the compare grid filters rows and changes a row's state on a click.
 */
using System.Linq;
using System.Windows.Forms;
using REX.ModelSynch.Model;
using REX.ModelSynch.Resources.Dialogs;
using Xunit;

namespace REX.ModelSynch.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Records the help and about calls as text, in the order they arrive.
        /// </summary>
        private class RecordingExtension : IExtensionProxy
        {
            internal string Calls = "";
            public void OnHelp() { Calls += "help "; }
            public void OnAbout() { Calls += "about "; }
        }

        [Fact]
        public void SetupStoresTheChoiceOnOkAndNothingOnCancel()
        {
            var manager = new SynchronizationManager(null);
            var extension = new RecordingExtension();
            manager.SetExtensionProxy(extension);
            string[] texts = null;
            // The answer must be registered before Setup, since Setup only returns after the modal
            // form is closed, and the answer itself closes it.
            Dialogs.Answer<Form>(form =>
            {
                Dialogs.AssertLaidOut(form);
                // These texts are checked at 626: the radio buttons name the target application,
                // with & marking the mnemonic letter.
                texts = new[] { "radioSendModelTo", "radioUpdateFrom", "cbUseFile" }
                    .Select(name => Dialogs.Find<Control>(form, name).Text).ToArray();
                var help = Dialogs.Find<LinkLabel>(form, "linkHelp");
                // Calls the protected OnLinkClicked with the label's first link, as a user's click
                // would.
                Dialogs.Raise(help, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(help.Links[0]));
                var about = Dialogs.Find<LinkLabel>(form, "linkAbout");
                Dialogs.Raise(about, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(about.Links[0]));
                Dialogs.Find<RadioButton>(form, "radioUpdateFrom").Checked = true;
                Dialogs.Find<CheckBox>(form, "cbUseFile").Checked = true;
                Dialogs.Find<Button>(form, "buttonOK").PerformClick();
            });

            // OK makes Setup return true and store the chosen mode and the file option.
            Assert.True(manager.Setup(EnumSynchAppType.eRevit, EnumSynchAppType.eAsdSteel, null, null));
            Assert.Equal(new[] { "to A&SDSteel", "from A&SDSteel", "Sen&d to:" }, texts);
            Assert.Equal("help about ", extension.Calls);
            Assert.Equal(EnumSynchronizationMode.eUpdateFrom, manager.SynSetup.SynchMode);
            Assert.True(manager.SynSetup.bUseFile);

            // The second Setup opens with the stored choice, as shown by cbUseFile being checked.
            // The changes made here and then cancelled are not stored, and Setup returns false.
            Dialogs.Answer<Form>(form =>
            {
                Assert.True(Dialogs.Find<CheckBox>(form, "cbUseFile").Checked);
                Dialogs.Find<RadioButton>(form, "radioSendModelTo").Checked = true;
                Dialogs.Find<CheckBox>(form, "cbUseFile").Checked = false;
                Dialogs.Find<Button>(form, "buttonCancel").PerformClick();
            });

            Assert.False(manager.Setup(EnumSynchAppType.eRevit, EnumSynchAppType.eAsdSteel, null, null));
            Assert.Equal(EnumSynchronizationMode.eUpdateFrom, manager.SynSetup.SynchMode);
            Assert.True(manager.SynSetup.bUseFile);
        }

        [Fact]
        public void CompareFormFiltersRowsAndCyclesAStateOnClick()
        {
            var manager = new SynchronizationManager(null);
            manager.ActiveLink = new SynLink(new LinkInfo("", SynLinkType.eExport,
                new SynLinkAppInfo(EnumSynchAppType.eRevit, ""), new SynLinkAppInfo(EnumSynchAppType.eRobot, "")));
            ModelSynchronizer synchronizer = manager.Synchronizer;
            synchronizer.BaseRefModel = SampleModels.Build(UidType.eUidRevit, "r");
            synchronizer.TargetRefModel = SampleModels.Build(UidType.eUidAsd, "a");
            // the beams are linked and equal, the columns linked with another section
            manager.ActiveLink.SynArray.Elems.Add(new SynchronizationArrayRecord(new RvtUniqueId("r3"), new AsdUniqueId("a3")));
            manager.ActiveLink.SynArray.Elems.Add(new SynchronizationArrayRecord(new RvtUniqueId("r4"), new AsdUniqueId("a4")));
            SampleModels.SetSection((RefColumn)synchronizer.TargetRefModel.GetFamInstance(1), "HEB 400");
            synchronizer.Comparer.CompareModels();

            // The form is shown modelessly and the pending messages are handled, so it is laid out
            // before the checks run.
            using (var form = new CompareForm(synchronizer.Comparer))
            {
                form.Show();
                Application.DoEvents();
                Dialogs.AssertLaidOut(form);
                var grid = Dialogs.Find<DataGridView>(form, "dataGridView1");
                Assert.Equal(new[] { EnumChangeState.eChStEqual, EnumChangeState.eChStNotEqual, EnumChangeState.eChStNotEqual,
                    EnumChangeState.eChStNotEqual, EnumChangeState.eChStNotEqual, EnumChangeState.eChStNotEqual },
                    States(grid));

                Dialogs.Find<CheckBox>(form, "cbDisplayEqual").Checked = false;
                Assert.Equal(5, grid.Rows.Count);

                int state = grid.Columns["State"].Index;
                var expected = new[] { EnumChangeState.eChStSynchLeft, EnumChangeState.eChStSynchRight, EnumChangeState.eChStNotEqual };
                foreach (EnumChangeState next in expected)
                {
                    Dialogs.Raise(grid, "OnCellClick", new DataGridViewCellEventArgs(state, 0));
                    Assert.Equal(next, (EnumChangeState)grid.Rows[0].Cells[state].Value);
                }

                // The close button ends the form with OK and hides it.
                Dialogs.Find<Button>(form, "buttonClose").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.False(form.Visible);
            }
        }

        /// <summary>
        /// Reads the State cell of each row, in display order.
        /// </summary>
        private static EnumChangeState[] States(DataGridView grid)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(row => (EnumChangeState)row.Cells["State"].Value).ToArray();
        }

        [Fact]
        public void OtherDialogsOpenWithTheirLayout()
        {
            var manager = new SynchronizationManager(null);
            // The setup form reads the application types given here; its radio text at 706 names
            // Robot.
            manager.ModuleMngr.Setup(EnumSynchAppType.eRevit, EnumSynchAppType.eRobot, null);
            manager.SynSetup.bUseFile = true;
            Form[] forms = { new ResolveForm(), new ProfileSubstForm(), new SynchronizationSetupUI.SynchronizationSetupForm(manager.SynSetup) };
            foreach (Form form in forms)
            {
                form.Show();
                Application.DoEvents();
                Dialogs.AssertLaidOut(form);
                Assert.NotEqual("", form.Text);
                form.Hide();
            }
            Assert.Equal("to Ro&bot", Dialogs.Find<RadioButton>(forms[2], "radioSendModelTo").Text);
            Assert.True(Dialogs.Find<CheckBox>(forms[2], "cbUseFile").Checked);

            foreach (string prefix in new[] { "btn", "button" })
            {
                using (Form answered = prefix == "btn" ? (Form)new ProfileSubstForm() : new ResolveForm())
                {
                    answered.Show();
                    Dialogs.Find<Button>(answered, prefix + "Cancel").PerformClick();
                    Assert.Equal(DialogResult.Cancel, answered.DialogResult);
                    Dialogs.Find<Button>(answered, prefix + "OK").PerformClick();
                    Assert.Equal(DialogResult.OK, answered.DialogResult);
                }
            }
        }
    }
}
