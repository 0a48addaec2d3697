using System;
using System.Collections.Generic;

namespace REX.ModelSynch
{
    /// <summary>
    /// Explicit values mark the base application as 0 and the target as 1.
    /// </summary>
    public enum ApplicationMode { eBaseApp = 0, eTargetApp = 1 };

    /// <summary>Interface for proxy of design application extensions.</summary>
    public interface IExtensionProxy
    {
        void OnHelp();
        void OnAbout();
    }

    /// <summary>Interface for proxy for extensions of presentation application.</summary>
    /// <remarks>Handles calls to application which should resides in synchroniztion module.</remarks>
    public interface IAppProxy
    {
        /// <summary>Gets instance of presentation application.</summary>
        /// <remarks>Returned value in fact may be any type of object. Receiving party, for
        /// example synchronization module, should know what to do with.</remarks>
        /// <returns>Object relevant to presentation application.</returns>
        object GetApplicationObject();

        /// <summary>Gets Context of presentation application.</summary>
        /// <returns>Revit context</returns>
        /// <remarks>Returned value in fact may be any type of object. Receiving party, for
        /// example synchronization module, should know what to do with.</remarks>
        object GetRexContext();

        /// <summary>Getting open documents.</summary>
        /// <returns>List of open documents paths. If there are no open documents, the list is empty.</returns>
        List<string> GetDocumentsPaths();

        /// <summary>Open application document.</summary>
        /// <param name="NewDocFullName">Path, name and file extension of new document to be opened.</param>
        bool Open(string NewDocFullName);
    }

    /// <summary> Interface for reporting progress of synchronization stages. </summary>
    public interface ISynchronizationProgress
    {
        void Step();
        void SetStage(EnumProgressStage stage, int total);
        void SetStage(EnumProgressStage stage);
        void Show();
        void Hide();
    }

    /// <summary> Synchronization link that a synchronization module loads and saves; SynLink implements it. </summary>
    public interface ISynchronizationLink
    {
    }

    ///<summary>
    ///<para>Interface defining methods of synchronization module. Synchronization module manages connection between various synchronization apps.
    ///Each Property of application, which has to be synchronized on both sides must have GetXXXProperty and SetXXXProperty methods defined.
    ///Each object in Revit and the reference model have UID. User should be able to get UID for appriopriate object in reference model
    ///from object in Revit and opposite. Method for filling list of missing elements (one existing in reference model, but not in Revit) in reference model
    ///should be also defined for each category of objects.</para> 
    ///<para>Important! These methods will be called in Journal mode, so it is not allowed to put any user interactions in any of these methods,
    ///because these methods should be run in 100% robot mode!</para> 
    ///</summary> 
    public interface ISynchronizationModule
    {
        /// <summary>
        /// Number of stored links; LoadLink and SaveLink take indexes in this range.
        /// </summary>
        int LinkCount
        {
            get;
            set;
        }

        ///<summary>
        ///Call back method called when loading a synchronisation link. It defines how individual components of synchronization link are filled. 
        ///</summary> 
        ///<param name="idx">Index of link, which has to be loaded</param>
        ///<param name="link">Link, which is saved by ISynchronizationModule</param>
        bool LoadLink(Int32 idx, ref  ISynchronizationLink link);

        ///<summary>
        ///Call back method called when new synchronization link is created. It defines how individual components of synchronization link are stored into the file.
        ///</summary>
        ///<remarks>Values of individual components of this link are filled from user interface in 
        ///this method.</remarks> 
        ///<param name="idx">Index of link, which has to be saved</param>
        ///<param name="link">Link, which is saved by ISynchronizationModule</param>
        bool SaveLink(Int32 idx, ISynchronizationLink link);

        ///<summary>
        ///Get reference model.
        ///</summary>
        ///<param name="model">Reference model to be filled.</param>
        /// <param name="Progress">interface for progress bar</param>
        /// <param name="otherAppType">type of other app for case where robot is file format</param>
        bool LoadRefModel(ref ReferenceModel model, ISynchronizationProgress Progress, EnumSynchAppType otherAppType);
 
        ///<summary>
        /// Update model in user document from the reference model.
        ///</summary>
        ///<param name="model">Model to be updated.</param>
        ///<param name="Progress">interface for progress bar</param>
        bool UpdateRefModel(ref ReferenceModel model, ISynchronizationProgress Progress);
        /// <summary>
        ///Close synchronization application.
        ///</summary>
        bool Close();

        /// <summary>
        /// Closes the document and activate document with new FilePath.
        /// </summary>
        /// <param name="FilePath"></param>
        bool ActivateUserDocument(string FilePath);

        /// <summary>
        ///Return value of allowance for objects
        ///</summary>
        bool ObjectsAllowed();
        /// <summary>
        /// Receives application objects from the host; their types are known only to the
        /// implementing module.
        /// </summary>
        void SetApplicationObject(Object app, Object cd, Object rc);
        /// <summary>
        /// Sets whether the module sends data out or brings updates in.
        /// </summary>
        void SetSynchronizationMode(EnumSynchronizationMode SynMode);
    }

    /// <summary>
    /// Direction of a link, import or export.
    /// </summary>
    public enum SynLinkType  {eImport, eExport };

    /// <summary> Interface defining link between TELRETIA presentation program and synchronisation module. Actually it is map mechanism for caché </summary> 
    /// <remarks> This methods will be called in Journal mode, so it is not allowed to put any user interactions in any of these methods,
    /// because these methods should be run in 100% robot mode </remarks>
    public interface ISynchLinkSerializer
    {
        ///<summary>
        /// Loads link from input
        ///</summary>
        void LoadSynchLink(ref SynLink link);
        ///<summary>
        /// Saves link to file
        ///</summary>
        void SaveSynchLink(SynLink link);
    }
}
