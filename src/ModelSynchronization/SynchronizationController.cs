/*
 * Coordinates one synchronization run between a base module and a target module, keeping a
 * separate reference model for each direction. The constructor stores the shared managers and
 * setup, and creates the synchronizer with a reference back to this controller. Synchronize runs
 * the synchronizer, then refreshes the reference model that matches the setup's mode, then copies
 * the result into the active link and saves it. The active link is held by the link manager, not
 * by this class.
 */
using System.Windows.Forms;
using REX.ModelSynch;
using Autodesk.REX.Framework;
using REX.ContentGenerator;

namespace ModelSynchronization
{
    class SynchronizationController
    {
        public ModelSynchronizer Synchronizer;
        REX.ModelSynch.SynchronizationManager synchronizationManager;
        internal SynLinkManager LinkManager;
        internal ModuleManager ModuleManager;
        private UpdateTracker updateTracker;
        private SynchronizationSetup synchronizationSetup;
        internal REX.ModelSynch.ReferenceModel UpdateFromReferenceModel;
        internal REX.ModelSynch.ReferenceModel SendToReferenceModel;

        internal SynchronizationController(REX.ModelSynch.SynchronizationManager SM, SynLinkManager LinkMngr, ModuleManager ModuleMngr, SynchronizationSetup SynSetup)
        {
            synchronizationManager = SM;

            LinkManager = LinkMngr;
            ModuleManager = ModuleMngr;

            updateTracker = new UpdateTracker();
            UpdateFromReferenceModel = new REX.ModelSynch.ReferenceModel();
            SendToReferenceModel = new REX.ModelSynch.ReferenceModel();
            // Receives this controller once the managers and both reference models are assigned;
            // synchronizationSetup is assigned only after this call.
            Synchronizer = new ModelSynchronizer(this);

            synchronizationSetup = SynSetup;
        }

        /// <summary>
        /// Only the reference model for the configured mode is refreshed. Any other mode skips the
        /// refresh but still applies the link data and saves the link.
        /// </summary>
        internal void Synchronize(IWin32Window parent, SyncUpdateInfo progress)
        {
            Synchronizer.Synchronize();

            if (synchronizationSetup.SynchMode == REX.ModelSynch.EnumSynchronizationMode.eUpdateFrom)
            {
                // Passed by ref, so the module may replace the instance the field holds.
                ModuleManager.GetBaseModule().UpdateRefModel(ref UpdateFromReferenceModel, progress);
            }        
            else if (synchronizationSetup.SynchMode == REX.ModelSynch.EnumSynchronizationMode.eSendTo)
            {
                ModuleManager.GetTargetModule().UpdateRefModel(ref SendToReferenceModel, progress);
            }

            // The result is written into the active link's array before saving, so the saved link
            // includes it.
            Synchronizer.GetSynchronizationResult(ref GetCurrentLink().SynArray);
            LinkManager.SaveActiveLink();
        }

        internal void ReloadReferenceModels()
        {
            // Both models reload regardless of the mode.
            UpdateFromReferenceModel.Reload();
            SendToReferenceModel.Reload();
        }

        internal void CloseModules()
        {
            ModuleManager.GetBaseModule().Close();
            ModuleManager.GetTargetModule().Close();
        }
        
        /// <summary>
        /// Get and set both go through LinkManager.ActiveLink.
        /// </summary>
        internal SynLink GetCurrentLink() { return LinkManager.ActiveLink; }
        internal void SetCurrentLink(SynLink link) { LinkManager.ActiveLink = link; }
        
        internal EnumSynchronizationMode GetSynchronizationMode() { return synchronizationSetup.SynchMode; }
    }
}
