using System.Collections.Generic;
using System.Windows.Forms;

namespace REX.ModelSynch
{
    /// <summary>
    /// Class to handle Model synching
    /// </summary>
    class ModelSynchronizer
    {
        /// <summary>
        /// Generic comparer.
        /// </summary>
        public CmpComparer Comparer;

        /// <summary>
        /// Reference to the ModelSynchorizer manager.
        /// </summary>
        private SynchronizationManager SynMan;

        /// <summary>
        /// Reference to the SynchLinkMngr.
        /// </summary>
        internal SynLinkManager LinkMngrRef = null;

        /// <summary>
        /// Reference to ModuleManager.
        /// </summary>
        internal ModuleManager ModuleMngrRef = null;

        /// <summary>
        /// Reference to ClassAttribute manager.
        /// </summary>
        private ClassAttributeManager ClAtMngr = null;

        /// <summary>
        /// Reference to the SynchronizationSetup.
        /// </summary>
        private SynchronizationSetup SynSetupRef = null;


        /// <summary>
        /// Basic reference model
        /// </summary>
        internal ReferenceModel BaseRefModel = null;

        /// <summary>
        /// Target reference model
        /// </summary>
        internal ReferenceModel TargetRefModel = null;


        /// <summary>
        /// Constructor of Model Syncronizer 
        /// </summary>
        /// <param name="SM">Reference to the ModelSynchronizeManager</param>
        /// <param name="LinkMngr">Reference to the Link Manager containing the ModelSynchronizeManager's LinkManager</param>
        internal ModelSynchronizer(SynchronizationManager SM, SynLinkManager LinkMngr, 
                                   ModuleManager ModuleMngr, SynchronizationSetup SynSetup)
        {
            // Both reference models start empty and are filled by Synchronize according to the
            // synchronization mode.
            SynMan = SM;
            this.LinkMngrRef = LinkMngr;
            this.ModuleMngrRef = ModuleMngr;
            this.ClAtMngr = new ClassAttributeManager();

            this.BaseRefModel = new ReferenceModel();
            this.TargetRefModel = new ReferenceModel();

            this.Comparer = new CmpComparer(this);

            this.SynSetupRef = SynSetup;
        }


        /// <summary>
        /// Synchronize two models.
        /// </summary>
        /// <param name="parent">Parent window interface</param>
        /// <param name="SynchProgress">Synch progress interface</param>
        internal void Synchronize(IWin32Window parent, SynchronizationProgress SynchProgress)
        {
            // do comparison
            Comparer.Synchronize();

            // make a reference model for base model
            if (this.SynSetupRef.SynchMode == EnumSynchronizationMode.eUpdateFrom)
            {
                // The update happens after the comparison has run. Only the model on the receiving
                // side, chosen by the mode, is rebuilt. Any other mode rebuilds neither model.
                this.ModuleMngrRef.GetBaseModule().UpdateRefModel(ref this.BaseRefModel, SynchProgress);
            }
            // make a reference model for target model
            else if (this.SynSetupRef.SynchMode == EnumSynchronizationMode.eSendTo)
            {
                this.ModuleMngrRef.GetTargetModule().UpdateRefModel(ref this.TargetRefModel, SynchProgress);
            }

            // get synchronization result
            Comparer.GetSynchronizationResult(ref ActiveLink.SynArray);

            // Saving comes last so that the stored link includes the synchronization result
            // written to ActiveLink.SynArray just above.
            LinkMngrRef.SaveActiveLink();
        }


        /// <summary>
        /// Merge Models
        /// </summary>
        internal void OptimizeModels()
        {
            // Both reference models merge their levels separately. Neither merge looks at the
            // other model.
            this.BaseRefModel.MergeLevels();
            this.TargetRefModel.MergeLevels();
        }


        /// <summary>
        /// Closes both modules, the base module first.
        /// </summary>
        internal void Close()
        {
            this.ModuleMngrRef.GetBaseModule().Close();
            this.ModuleMngrRef.GetTargetModule().Close();
        }


        /// <summary>
        /// Proxy for manager
        /// </summary>
        internal SynLink ActiveLink
        {
            // The active link is not stored here. Reads and writes go through the link manager, so
            // both objects always see the same link.
            get { return this.LinkMngrRef.ActiveLink; }
            set { this.LinkMngrRef.ActiveLink = value; }
        }


        /// <summary>
        /// Proxy for synchronization model
        /// </summary>
        internal EnumSynchronizationMode SynMode
        {
            get { return this.SynSetupRef.SynchMode; }
        }
    }
}
