/*
 * Checks the menu texts a ModuleManager builds after Setup for a source and target application
 * type, and the loading text SynchronizationManager gives for each application type.
 */
using Xunit;

namespace REX.ModelSynch.Tests
{
    public class TextsTests
    {
        [Fact]
        public void ModuleManagerTextsFollowTheTargetType()
        {
            var modules = new ModuleManager();
            modules.Setup(EnumSynchAppType.eAsdFormwork, EnumSynchAppType.eRobot, null);
            Assert.Equal("to Ro&bot", modules.GetText_SendTo());
            Assert.Equal("from Ro&bot", modules.GetText_UpdateFrom());
            Assert.Equal("Sen&d to:", modules.GetText_UseFile());

            // Setup can be called again on the same manager; with eEsop as the target, the send-to
            // text is empty.
            modules.Setup(EnumSynchAppType.eRobot, EnumSynchAppType.eEsop, null);
            Assert.Equal("", modules.GetText_SendTo());
        }

        [Fact]
        public void LoadingTextIsGivenForFileBasedApplications()
        {
            var manager = new SynchronizationManager(null);
            Assert.Equal("Loading ASD model from file", manager.GetLoadingAppText(EnumSynchAppType.eAsdSteel));
            Assert.Equal("Loading Robot model from file", manager.GetLoadingAppText(EnumSynchAppType.eRobot));
            // eRevit gets an empty text, unlike the file-based ASD and Robot types.
            Assert.Equal("", manager.GetLoadingAppText(EnumSynchAppType.eRevit));
        }
    }
}
