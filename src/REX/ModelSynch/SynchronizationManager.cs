/*
 * Drives one synchronization between a base and a target application. The constructor builds the
 * link manager, module manager, setup and ModelSynchronizer, and callers then set both application
 * proxies, call Setup to configure the modules and show the setup dialog, and call Run. Run loads
 * a reference model through each module and has the synchronizer optimize, compare and apply them,
 * while SynchronizationProgress reports progress with stage texts taken from the manager. A debug
 * path instead writes the base model to a binary file or reads a target model back from one, and
 * ModelFileBinder limits which types such a file may name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

using REX.ModelSynch;
using REX.ModelSynch.Resources.Dialogs;
using REX.ModelSynch.Resources.Strings;

using System.Windows.Forms;
using Autodesk.REX.Framework;
using REX.Common.Geometry;
using REX.ContentGenerator.Families;

using System.Drawing;

namespace REX.ModelSynch
{
    // =========================================================================
    // manages entire synchronization process:
    // - stores and manages SynLinkManager
    // - stores setup information
    // - stores ReferenceModel-s
    // - loading of SynchroizationModule-s
    public class SynchronizationManager
    {
        private SynLinkManager SynLinkMngr;

        private IAppProxy BaseAppProxy = null;
        private IAppProxy TargetAppProxy = null;

        internal ModuleManager ModuleMngr;
        internal ModelSynchronizer Synchronizer;
        internal SynchronizationSetup SynSetup;
        internal IExtensionProxy ExtensionProxy = null;
        internal SynchronizationProgress SynchProgress;

        private Icon IconRef = null;

        /// <summary>
        /// Run takes the file-based debug path when true; the constructor leaves it false, so it
        /// must be set after construction to reach that path.
        /// </summary>
        public bool bDebugMode = false;

        public SynchronizationManager(ISynchLinkSerializer LinkSerializer)
        {
            bDebugMode = true;
            bDebugMode = false;

            // LinkManager is assigned before the ModelSynchronizer is built because the
            // synchronizer receives it, and SynSetup must exist for the same reason.
            LinkManager = new SynLinkManager(LinkSerializer);

            ModuleMngr = new ModuleManager();
            SynSetup = new SynchronizationSetup(this);
            Synchronizer = new ModelSynchronizer(this, LinkManager, ModuleMngr, SynSetup);

        }
        public void SetIcon(Icon icon)
        {
            IconRef = icon;
        }
        // =============================================================================
        // setup required before actual synchronization can run
        public bool Setup(EnumSynchAppType BaseType, EnumSynchAppType TargetType, 
            object cd, IWin32Window parent)
        {
            // The modules are configured before the dialog opens, so they stay configured even
            // when the user cancels; only OK makes the method return true.
            ModuleMngr.Setup(BaseType, TargetType, cd);

            // query user
            var form = new SynchronizationSetupForm(SynSetup);

            // if dialog was canceled, return
            if (form.ShowDialog(parent) == DialogResult.OK)
                return true;
            else
                return false;
        }

        public void Prepare()
        {
            // Needs SetTargetApplicationObject first; until then TargetAppProxy is null and this
            // throws NullReferenceException.
            TargetAppProxy.GetDocumentsPaths();
        }

        public void SetBaseApplicationObject(IAppProxy AppProxy)
        {
            BaseAppProxy = AppProxy;
            // The proxy is kept, and its application object and REX context are handed to the
            // module manager; SetTargetApplicationObject does the same for the target side.
            ModuleMngr.SetBaseApplicationObject(AppProxy.GetApplicationObject());
            ModuleMngr.SetBaseApplicationRexContext(AppProxy.GetRexContext());
        }
        public void SetTargetApplicationObject(IAppProxy AppProxy)
        {
            TargetAppProxy = AppProxy;
            ModuleMngr.SetTargetApplicationObject(AppProxy.GetApplicationObject());
            ModuleMngr.SetTargetApplicationRexContext(AppProxy.GetRexContext());
        }
        public void SetExtensionProxy(IExtensionProxy ep)
        {
            ExtensionProxy = ep;
        }

        public bool LoadLink(EnumSynchAppType BaseAppType, EnumSynchAppType TargetAppType)
        {
            LinkManager.LoadActiveLink(BaseAppType, TargetAppType);
            // Returns true whatever LoadActiveLink did.
            return true;
        }
        public string GetLoadingAppText(EnumSynchAppType appType)
        {
            string t = "";
            // eAsdRnf, eAsdSteel and eAsdFormwork share one text, and any other type yields an
            // empty string.
            switch (appType)
            {
                case EnumSynchAppType.eAsdRnf:
                case EnumSynchAppType.eAsdSteel:
                case EnumSynchAppType.eAsdFormwork:
                    t = Texts.TXT_Progress_Loading_ASD;
                    break;
                case EnumSynchAppType.eRobot:
                    t = Texts.TXT_Progress_Loading_Rbt;
                    break;
                default:
                    break;
            }
            return t;
        }
        public string GetText_LoadingProfiles()
        {
            // Each of these accessors returns a resource string that SynchronizationProgress reads
            // once and uses as a format pattern.
            return Texts.TXT_Progress_LoadProf;
        }
        public string GetText_LoadingMaterials()
        {
            return Texts.TXT_Progress_LoadMat;
        }
        public string GetText_LoadingElements()
        {
            return Texts.TXT_Progress_LoadElem;
        }
        public string GetText_UpdatingProfiles()
        {
            return Texts.TXT_Progress_UpdProf;
        }
        public string GetText_UpdatingMaterials()
        {
            return Texts.TXT_Progress_UpdMat;
        }
        public string GetText_UpdatingElements()
        {
            return Texts.TXT_Progress_UpdElem;
        }
        // =================================================================================
        // this starts the actual synchronization process: 
        // - load base ReferenceModel from first AppProxy
        // - load target ReferenceModel from second AppProxy
        // - optimize models
        // - compare models
        // - synchronize and report updated elements
        public bool Run(IWin32Window parent, IREXProgress Progress)
        {
            // A new progress object is made on every call, so it uses this call's window and
            // progress bar; both run paths reach it through the field.
            SynchProgress = new SynchronizationProgress(Progress, parent, this);
            if (!bDebugMode)
            {
                return RunRelease(parent, Progress);
            }
            else
            {
                // Debug runs return false whichever mode is set: with eSendTo the base model is
                // saved, otherwise a stored model is loaded and synchronized.
                if ((SynSetup.SynchMode == EnumSynchronizationMode.eSendTo))
                    RunAsdDebug(parent, Progress, true);
                else
                    RunAsdDebug(parent, Progress, false);
                return false;
            }
        }

        private bool RunRelease(IWin32Window parent, IREXProgress Progress)
        {
            bool bResult = false;
            try
            {
                // initialize progress bar
                string savedHeader = Progress.Header;
                // The header read before Show is written back after Show and the position reset,
                // so the bar shows the header the caller had set.
                Progress.Show(parent);
                Progress.Position = 0;
                Progress.Header = savedHeader;

                // get module interfaces
                ISynchronizationModule BaseModule = ModuleMngr.GetBaseModule();
                // Either lookup may give null; then nothing is loaded and false is returned.
                ISynchronizationModule TargetModule = ModuleMngr.GetTargetModule();

                // get models
                ReferenceModel BaseRefModel = Synchronizer.BaseRefModel;
                ReferenceModel TargetRefModel = Synchronizer.TargetRefModel;

                // if modules were not found we can not continue
                if ((BaseModule != null) && (TargetModule != null))
                {
                    // set synchronization mode
                    // base module is always the main model, root, etc.
                    BaseModule.SetSynchronizationMode(SynSetup.SynchMode);
                    // The target always gets the opposite direction of the base: eSendTo on the
                    // base puts the target in eUpdateFrom, and any other mode puts it in eSendTo.
                    if (SynSetup.SynchMode == EnumSynchronizationMode.eSendTo)
                        TargetModule.SetSynchronizationMode(EnumSynchronizationMode.eUpdateFrom);
                    else
                        TargetModule.SetSynchronizationMode(EnumSynchronizationMode.eSendTo);

                    // IF we want external file to be used, we have to call the setup dialog 
                    // - of the base module, because the base module is always asd
                    // - so the file will always be some asd document
                    if (SynSetup.bUseFile == true)
                    {
                        // what do we have as a base App?
                        if (SynSetup.SynchMode == EnumSynchronizationMode.eSendTo)
                            SetUserFile(ModuleMngr.TargetApplicationType, false, parent);
                        else
                            SetUserFile(ModuleMngr.TargetApplicationType, true, parent);
                    }

                    // create reference models associated with selected objects
                    bool bGood;
                    // SetUserFile's result is not checked, so cancelling the file choice does not
                    // stop the run. Each module is given the other side's application type, and
                    // the && skips the target load when the base load failed.
                    bGood = BaseModule.LoadRefModel(ref BaseRefModel, SynchProgress, ModuleMngr.TargetApplicationType);
                    bGood = bGood && TargetModule.LoadRefModel(ref TargetRefModel, SynchProgress, ModuleMngr.BaseApplicationType);

                    // synchronize elements (compare models and update target objects)
                    if (bGood)
                    {
                        // Runs only when both loads succeeded. Models are optimized before
                        // comparison, and the comparer's default mode is set after CompareModels
                        // and before Synchronize.
                        Synchronizer.OptimizeModels();
                        Synchronizer.Comparer.CompareModels();

                        Synchronizer.Comparer.SetDefaultSynchMode(SynSetup.SynchMode);
                        Synchronizer.Synchronize(parent, SynchProgress);

                        Synchronizer.Close();

                        // Set only when the whole sequence completes; an exception anywhere in the
                        // try is caught and leaves false.
                        bResult = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Hides the progress bar on every path, including after an exception.
                Progress.Hide();
            }
            return bResult;
        }
        // =================================================================================
        // runs synchronization between application asd and application robot via file
        // use case: send steel elements and codes from asd to robot
        //      - first run second with saveMode==true
        //      - then after robot recalculation run again with saveMode==false
        private bool RunAsdDebug(IWin32Window parent, IREXProgress Progress, bool saveMode)
        {
            // get module interfaces
            ISynchronizationModule BaseModule = ModuleMngr.GetBaseModule();
            ISynchronizationModule TargetModule = ModuleMngr.GetTargetModule();

            ReferenceModel BaseRefModel = Synchronizer.BaseRefModel;
            ReferenceModel TargetRefModel = Synchronizer.TargetRefModel;

            // if modules were not found we can not continue
            if ((BaseModule != null) && (TargetModule != null))
            {
                // set synchronization mode
                BaseModule.SetSynchronizationMode(SynSetup.SynchMode);
                if (SynSetup.SynchMode == EnumSynchronizationMode.eSendTo)
                    TargetModule.SetSynchronizationMode(EnumSynchronizationMode.eUpdateFrom);
                else
                    TargetModule.SetSynchronizationMode(EnumSynchronizationMode.eSendTo);

                // create reference models associated with selected objects
                BaseModule.LoadRefModel(ref BaseRefModel, SynchProgress, ModuleMngr.TargetApplicationType);

                // open second
                if (saveMode == false)
                {
                    // Passes the synchronizer's field itself by ref, so the model read from file
                    // replaces Synchronizer.TargetRefModel; in this path only the base model is
                    // loaded through its module.
                    if (SynSetup.bUseFile == true)
                        LoadModelFromFile(ref Synchronizer.TargetRefModel, parent);
                    else
                        LoadModelFromTmpFile(ref Synchronizer.TargetRefModel, parent);
                }
            }

            // save first model to file
            if (saveMode == true)
            {
                // save to file
                if (SynSetup.bUseFile == true)
                    SaveModelToFile(ref BaseRefModel, parent);
                else
                    SaveModelToTmpFile(ref BaseRefModel, parent);
            }
            // run
            else
            {
                // synchronize elements (compare models and update target objects)
                Synchronizer.OptimizeModels();
                Synchronizer.Comparer.CompareModels();

                Synchronizer.Comparer.SetDefaultSynchMode(SynSetup.SynchMode);
                Synchronizer.Synchronize(parent, SynchProgress);

                // close a program
                Synchronizer.Close();
            }

            // Both models are replaced with empty ones after either branch, so the next run does
            // not start from the models just loaded or saved.
            Synchronizer.BaseRefModel = new ReferenceModel();
            Synchronizer.TargetRefModel = new ReferenceModel();

            return false;
        }
        private bool LoadModelFromFile(ref ReferenceModel refModel, IWin32Window parent)
        {
            // specify file
            var open = new OpenFileDialog();
            open.Filter = REX.ModelSynch.Resources.Strings.Texts.FileExt_InternalASD;

            if (open.ShowDialog(parent) == DialogResult.OK)
            {
                using (var stream = new FileStream(open.FileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // The binder is set before Deserialize, so every type name in the stream goes
                    // through ModelFileBinder; a refused type raises SerializationException, which
                    // leaves this method before refModel is assigned.
                    IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    formatter.Binder = new ModelFileBinder();
                    refModel = (ReferenceModel) formatter.Deserialize(stream);
                }

                // A cancelled dialog returns false with refModel untouched.
                return true;
            }
            else return false;
        }
        private bool SaveModelToFile(ref ReferenceModel refModel, IWin32Window parent)
        {
            // specify file
            var saveFile = new SaveFileDialog();
            saveFile.Filter = REX.ModelSynch.Resources.Strings.Texts.FileExt_InternalASD;

            if (saveFile.ShowDialog(parent) == DialogResult.OK)
            {
                // FileMode.Create replaces an existing file of that name; writing needs no binder.
                using (var stream = new FileStream(saveFile.FileName, FileMode.Create, FileAccess.Write, FileShare.Write))
                {
                    IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    formatter.Serialize(stream, refModel);
                }

                return true;
            }
            else return false;
        }
        private bool LoadModelFromTmpFile(ref ReferenceModel refModel, IWin32Window parent)
        {
            String filePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            // Example: if the target type casts to 3, the file is TestModel3.asd in the user's
            // Personal folder. Loading names the file by the target type and saving by the base
            // type, so a model saved in one run is found only by a run whose target type has that
            // number. FileMode.Open throws FileNotFoundException when the file is absent.
            String filePathName = filePath + "\\TestModel" + (int)ModuleMngr.TargetApplicationType + ".asd" ;

            using (var stream = new FileStream(filePathName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Binder = new ModelFileBinder();
                refModel = (ReferenceModel)formatter.Deserialize(stream);
            }

            return true;

        }
        private bool SaveModelToTmpFile(ref ReferenceModel refModel, IWin32Window parent)
        {
            String filePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            String filePathName = filePath + "\\TestModel" + (int)ModuleMngr.BaseApplicationType + ".asd";

            // Removes any earlier file first; FileMode.Create below would also truncate it.
            if ( File.Exists(filePathName) ) File.Delete(filePathName);

            using (var stream = new FileStream(filePathName, FileMode.Create, FileAccess.Write, FileShare.Write))
            {
                IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(stream, refModel);
            }

            return true;
        }
        // =================================================================================
        private bool SetUserFile(EnumSynchAppType appType, bool bBaseModule, IWin32Window parent)
        {
            OpenFileDialog open = new OpenFileDialog();
            // The filter depends on the application type; eAsdRnf and any type other than
            // eAsdSteel, eAsdFormwork or eRobot return false without showing a dialog.
            switch (appType)
            {
                case EnumSynchAppType.eAsdSteel:
                case EnumSynchAppType.eAsdFormwork:
                    open.Filter = REX.ModelSynch.Resources.Strings.Texts.FileExt_ASD;
                    break;
                case EnumSynchAppType.eRobot:
                    open.Filter = REX.ModelSynch.Resources.Strings.Texts.FileExt_Robot;
                    break;
                default:
                    return false;
            }
            if (open.ShowDialog(parent) == DialogResult.OK)
            {
                // The chosen file goes to the target module's ActivateUserDocument whatever
                // bBaseModule holds.
                ModuleMngr.GetTargetModule().ActivateUserDocument(open.FileName);
                return true;
            }
            else return false;
        }

        public void OnCreate()
        {

        }
        public EnumSynchAppType CurrentAppType()
        {
            // Always eNone.
            return EnumSynchAppType.eNone;
        }
        public SynLinkManager LinkManager
        {
            get { return SynLinkMngr; }
            set { SynLinkMngr = value; }
        }
        public SynLink ActiveLink
        {
            // Delegates to the link manager, which the constructor has already set.
            get { return LinkManager.ActiveLink; }
            set { LinkManager.ActiveLink = value; }
        }
        public Icon Icon { get { return IconRef; } }
    }

    // =========================================================================
    // manages display of progress bar during synchronization process
    // may be separate form, inside REX or inside Extension ;)
    // =========================================================================
    internal class SynchronizationProgress : ISynchronizationProgress
    {
        private IREXProgress ProgressRef;
        private IWin32Window ParentRef;

        // =========================================================================
        #region progress variables
        // currently processing
        private EnumProgressStage CurrentStage;
        /// <summary>
        /// Counts Step calls since the last SetStage, and is compared with Total to cap the bar
        /// position.
        /// </summary>
        private int CurrentPosition;
        // total number of stages
        private int Total;
        // progress bar texts - reloaded for each application
        private string Text_LoadProf;
        private string Text_LoadMat;
        private string Text_LoadElem;
        private string Text_UpdProf;
        private string Text_UpdMat;
        private string Text_UpdElem;
        // =========================================================================
        // save header set by HideProgress method
        private string savedHeader;
        #endregion progress variables

        public SynchronizationProgress(IREXProgress Progress, IWin32Window parent, SynchronizationManager synman)
        {
            ProgressRef = Progress;
            ParentRef = parent;
            // The stage texts are read from the manager once here and kept for this object's life.
            LoadTexts(synman);
        }
        /// <summary>
        /// Restores the header saved by Hide; before any Hide, savedHeader is still null, and that
        /// null is what gets written.
        /// </summary>
        public void Show()
        {
            ProgressRef.Show(ParentRef);
            ProgressRef.Header = savedHeader;
        }
        public void Hide()
        {
            // Read before hiding so that Show can put it back.
            savedHeader = ProgressRef.Header;
            ProgressRef.Hide();
        }
        public void Step()
        {
            // Any exception from formatting or from the progress object is caught here and never
            // reaches the caller.
            try
            {

                CurrentPosition++;

                string textStep = FormatText();
                // Example: with Total 3, three steps move the bar to 1, 2 and 3, and a fourth
                // leaves it at 3 while the text shows 4. After SetStage(stage) Total is 0, so the
                // bar stays at 0 and only the text advances.
                if (CurrentPosition <= Total)
                    ProgressRef.Position = CurrentPosition;
                ProgressRef.Step(textStep);
            }
            catch (Exception) { }
        }
        public void SetStage(EnumProgressStage stage, int total)
        {
            CurrentStage = stage;
            CurrentPosition = 0;
            Total = total;
            // Steps is set to total so the bar's range matches the count that Step compares
            // against.
            ProgressRef.Steps = total;
            ProgressRef.Position = 0;
        }
        public void SetStage(EnumProgressStage stage)
        {
            CurrentStage = stage;
            CurrentPosition = 0;
            Total = 0;
            ProgressRef.Steps = 0;
            ProgressRef.Position = 0;
        }
        // loads texts from resources
        private void LoadTexts(SynchronizationManager synman)
        {
            // load progress strings
            Text_LoadProf = synman.GetText_LoadingProfiles();
            Text_LoadMat = synman.GetText_LoadingMaterials();
            Text_LoadElem = synman.GetText_LoadingElements();

            Text_UpdProf = synman.GetText_UpdatingProfiles();
            Text_UpdMat = synman.GetText_UpdatingMaterials();
            Text_UpdElem = synman.GetText_UpdatingElements();
        }
        private string FormatText()
        {
            string res = "";
            // Loading stages format only the count into {0}, while update stages also pass Total
            // as {1} so their texts can include it; any other stage gives an empty string.
            switch (CurrentStage)
            {
                case EnumProgressStage.StageLoadingElements:
                    res = string.Format(Text_LoadElem, CurrentPosition);
                    break;
                case EnumProgressStage.StageLoadingMaterials:
                    res = string.Format(Text_LoadMat, CurrentPosition);
                    break;
                case EnumProgressStage.StageLoadingSections:
                    res = string.Format(Text_LoadProf, CurrentPosition);
                    break;
                case EnumProgressStage.StageUpdateElements:
                    res = string.Format(Text_UpdElem, CurrentPosition, Total);
                    break;
                case EnumProgressStage.StageUpdateMaterials:
                    res = string.Format(Text_UpdMat, CurrentPosition, Total);
                    break;
                case EnumProgressStage.StageUpdateProfiles:
                    res = string.Format(Text_UpdProf, CurrentPosition, Total);
                    break;
            }
            return res;
        }
    }

    // =========================================================================
    // lets a model file name only the types a reference model is made of:
    // the library's own, the geometry and family types, and lists and arrays
    // of them; any other type stops the reading of the file
    // =========================================================================
    internal class ModelFileBinder : SerializationBinder
    {
        /// <summary>
        /// Types from these assemblies are accepted, and from the core library only primitives and
        /// string.
        /// </summary>
        private static readonly Assembly[] ModelAssemblies = { typeof(ReferenceModel).Assembly,
            typeof(REXxyz).Assembly, typeof(REXFamilyType_Section).Assembly, typeof(REXFamilyType_Material).Assembly };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // assemblies other than the runtime's and the model's are not even loaded
            Type type = Type.GetType(typeName + ", " + assemblyName, ResolveAssembly, null);
            // A type found in an allowed assembly is still checked by IsModelType, which also
            // refuses generic types other than List<>.
            if (type == null || !IsModelType(type))
                throw new SerializationException(typeName);
            return type;
        }

        private static Assembly ResolveAssembly(AssemblyName name)
        {
            // Matching is by simple name only, so the version and key parts of the stream's
            // assembly name are not compared.
            if (name.Name == typeof(object).Assembly.GetName().Name)
                return typeof(object).Assembly;
            // FirstOrDefault gives null for any other assembly.
            return ModelAssemblies.FirstOrDefault(a => a.GetName().Name == name.Name);
        }

        private static bool IsModelType(Type type)
        {
            // Example: int[] passes through its element type int, a primitive; List<List<int>>
            // passes by recursion; Dictionary<string, int> is generic but not List<>, so it is
            // refused even though both its arguments would pass.
            if (type.IsArray)
                return IsModelType(type.GetElementType());
            if (type.IsGenericType)
                return type.GetGenericTypeDefinition() == typeof(List<>) && IsModelType(type.GetGenericArguments()[0]);
            // Core types that are not primitive, such as decimal or DateTime, fail here because
            // the core library is not in ModelAssemblies.
            return type.IsPrimitive || type == typeof(string) || ModelAssemblies.Contains(type.Assembly);
        }
    }
}
