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

        /// <summary>
        /// Both reference models are created here, before the synchronizer that receives this
        /// controller.
        /// </summary>
        internal SynchronizationController(REX.ModelSynch.SynchronizationManager SM, SynLinkManager LinkMngr, ModuleManager ModuleMngr, SynchronizationSetup SynSetup)
        {
            synchronizationManager = SM;

            LinkManager = LinkMngr;
            ModuleManager = ModuleMngr;

            updateTracker = new UpdateTracker();
            UpdateFromReferenceModel = new REX.ModelSynch.ReferenceModel();
            SendToReferenceModel = new REX.ModelSynch.ReferenceModel();
            Synchronizer = new ModelSynchronizer(this);

            synchronizationSetup = SynSetup;
        }

        /// <summary>
        /// Only the reference model for the configured mode is refreshed. Any other mode skips the
        /// refresh but still applies the link data and reloads the links.
        /// </summary>
        internal void Synchronize(IWin32Window i, SyncUpdateInfo k)
        {
            Synchronizer.YQOkZc54w();

            if (synchronizationSetup.gp == REX.ModelSynch.EnumSynchronizationMode.eUpdateFrom)
            {
                ModuleManager.qLIcwVxPf().UpdateRefModel(ref UpdateFromReferenceModel, k);
            }        
            else if (synchronizationSetup.gp == REX.ModelSynch.EnumSynchronizationMode.eSendTo)
            {
                ModuleManager.U8npFvbt8().UpdateRefModel(ref SendToReferenceModel, k);
            }

            // This runs after the refresh, so the current link's stored data is applied to the
            // refreshed model. The array is passed by ref and may be reassigned.
            Synchronizer.UpMJeaNUa(ref GetCurrentLink().SynArray);
            LinkManager.LXur8oNk8();
        }

        internal void ReloadReferenceModels()
        {
            UpdateFromReferenceModel.NYTBX0Cly();
            SendToReferenceModel.NYTBX0Cly();
        }

        internal void CloseModules()
        {
            ModuleManager.qLIcwVxPf().Close();
            ModuleManager.U8npFvbt8().Close();
        }
        
        internal SynLink GetCurrentLink() { return LinkManager.gf(); }
        internal void SetCurrentLink(SynLink i) { LinkManager.J4XbKarIl(i); }
        
        internal EnumSynchronizationMode GetSynchronizationMode() { return synchronizationSetup.gp; }
    }
}
