/*
 * Finds, loads and caches the synchronization modules for a base and a target application. The
 * constructor registers four module descriptions, Setup picks the base and target application
 * types, and the setters store the host objects each module receives once. GetBaseModule and
 * GetTargetModule return the cached module for their type or use ModuleLoader to load an assembly
 * named after the module from the folder of the running assembly and create its
 * SynchronizationModule type. The GetText methods pick user texts from the target type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using REX.ModelSynch.Resources.Strings;

namespace REX.ModelSynch
{
    class ModuleManager
    {
        private List<ModuleInfo> ModuleInfoLst;
        private object BaseAppObject;
        private object TargetAppObject;
        private object BaseRexCtxObj;  // to store the ContentGen application context (5.0)
        private object TargetRexCtxObj;  // to store the ContentGen application context (5.0)
        private EnumSynchAppType BaseAppType;
        private EnumSynchAppType TargetAppType;
        private object CommandData;

        /// <summary>
        /// Keyed by EnumSynchAppType, so when base and target types are the same both getters
        /// return one instance, set up with whichever objects were used at its first load.
        /// </summary>
        private System.Collections.Hashtable LoadedModules;

        public ModuleManager()
        {
            // The list must exist before RegisterModules adds to it.
            ModuleInfoList = new List<ModuleInfo>();
            RegisterModules();
            BaseAppObject = null;
            TargetAppObject = null;
            LoadedModules = new System.Collections.Hashtable();
        }

        /// <summary>
        /// Call this and the object setters before the first GetBaseModule or GetTargetModule: a
        /// module gets its application object only when it is loaded, and later changes here do not
        /// reach a cached module.
        /// </summary>
        internal void Setup(EnumSynchAppType BaseType, EnumSynchAppType TargetType, object cd) {
            // sets the applications to host the synchronization modules when they will
            // be instantiated
            this.BaseAppType = BaseType; this.TargetAppType = TargetType;
            this.CommandData = cd;
        }

        internal void SetBaseApplicationObject(object appobj)
        {
            this.BaseAppObject = appobj;
        }

        internal void SetTargetApplicationObject(object appobj)
        {
            this.TargetAppObject = appobj;
        }

        internal void SetBaseApplicationRexContext(object rexctx)
        {
            this.BaseRexCtxObj = rexctx;
        }

        internal void SetTargetApplicationRexContext(object rexctx)
        {
            this.TargetRexCtxObj = rexctx;
        }

        /// <summary>
        /// Returns the first registration for Type and leaves mi unchanged when none matches, such
        /// as eNone with the default registrations.
        /// </summary>
        public Boolean GetModuleInfo(EnumSynchAppType Type, ref ModuleInfo mi) {
            // Looks for module info for module of type Type
            foreach (ModuleInfo m in this.ModuleInfoList)
                if (m.AppType == Type) {
                    mi = m; return true;
                }
            return false;
        }

        public ISynchronizationModule GetBaseModule() {
            
            // loads and returns the synchronization module (on first access)
            ISynchronizationModule mod = null;
            ModuleLoader mlaux;

            // A cached module is returned as is; a failed load is not cached, so the next call
            // tries again.
            if (this.LoadedModules.Contains(this.BaseAppType))
                return (ISynchronizationModule)this.LoadedModules[this.BaseAppType];

            mlaux = new ModuleLoader(this, this.BaseAppType);
            if (mlaux.LoadModule()) {
                mod = mlaux.Module;
                if (mod == null) throw new Exception("Module doesn't implement ISynchronizationModule.");
                // The module is cached before SetApplicationObject runs, so if that call throws
                // the module stays cached without its application object.
                this.LoadedModules.Add(this.BaseAppType, mod);
                // set the application object
                mod.SetApplicationObject(BaseAppObject, CommandData, this.BaseRexCtxObj);
            }

            return mod;
        }

        public ISynchronizationModule GetTargetModule() {
            ISynchronizationModule mod = null;
            ModuleLoader mlaux;

            if (this.LoadedModules.Contains(this.TargetAppType))
                return (ISynchronizationModule)this.LoadedModules[this.TargetAppType];

            mlaux = new ModuleLoader(this, this.TargetAppType);
            if (mlaux.LoadModule())
            {
                mod = mlaux.Module;
                if (mod == null) throw new Exception("Module doesn't implement ISynchronizationModule.");
                this.LoadedModules.Add(this.TargetAppType, mod);
                // A module loaded while TargetAppObject is null stays cached without it, and
                // setting the target object afterwards does not pass it on.
                if (this.TargetAppObject != null)  // at import the host is not available
                    mod.SetApplicationObject(TargetAppObject, CommandData, this.TargetRexCtxObj);
            }

            return mod;
        }

        /// <summary>
        /// Each module name is both the assembly file name and the namespace of its
        /// SynchronizationModule type, since ModuleLoader builds both from it.
        /// </summary>
        private void RegisterModules() {
            // registers the available synchronization modules (REX modules)
            this.RegisterModule(EnumSynchAppType.eAsdFormwork, 
                "REX.ModelSynch.AsdFrm", Texts.AppNameASDFormwork, Texts.FileExt_ASD);
            this.RegisterModule(EnumSynchAppType.eAsdSteel, 
                "REX.ModelSynch.AsdSteel", Texts.AppNameASDSteel, Texts.FileExt_ASD);
            this.RegisterModule(EnumSynchAppType.eRevit, 
                "REX.ModelSynch.Rvt", Texts.AppNameRevit, Texts.FileExt_Revit);
            this.RegisterModule(EnumSynchAppType.eRobot,
                "REX.ModelSynch.Rsa", Texts.AppNameRobot, Texts.FileExt_Robot);
        }

        private void RegisterModule(EnumSynchAppType Type, 
            string ModuleName, string AppName, string FileExtFilter) {
            // adds one module info to the module manager
            this.ModuleInfoList.Add(new ModuleInfo(Type, ModuleName, AppName, FileExtFilter));
        }


        /// <summary>
        /// Returns an empty string when the target type matches none of the four cases, such as
        /// eNone; the two methods below follow the same pattern.
        /// </summary>
        internal string GetText_SendTo() {
            string res = "";
            switch (this.TargetAppType) {
                case EnumSynchAppType.eAsdFormwork: res = Texts.TXT_SendTo_ASDFRM; break;
                case EnumSynchAppType.eAsdSteel: res = Texts.TXT_SendTo_ASDSTL; break;
                case EnumSynchAppType.eRevit: res = Texts.TXT_SendTo_RVT; break;
                case EnumSynchAppType.eRobot: res = Texts.TXT_SendTo_RBT; break;
            }
            return res;
        }

        internal string GetText_UpdateFrom() {
            string res = "";
            switch (this.TargetAppType) {
                case EnumSynchAppType.eAsdFormwork: res = Texts.TXT_UpdateFrom_ASDFRM; break;
                case EnumSynchAppType.eAsdSteel: res = Texts.TXT_UpdateFrom_ASDSTL; break;
                case EnumSynchAppType.eRevit: res = Texts.TXT_UpdateFrom_RVT; break;
                case EnumSynchAppType.eRobot: res = Texts.TXT_UpdateFrom_RBT; break;
            }
            return res;
        }

        internal string GetText_UseFile() {
            string res = "";
            switch (this.TargetAppType)
            {
                case EnumSynchAppType.eAsdFormwork: res = Texts.TXT_UseFile_ASDFRM; break;
                case EnumSynchAppType.eAsdSteel: res = Texts.TXT_UseFile_ASDSTL; break;
                case EnumSynchAppType.eRevit: res = Texts.TXT_UseFile_RVT; break;
                case EnumSynchAppType.eRobot: res = Texts.TXT_UseFile_RBT; break;
            }
            return res;

        }
        #region Properties
        
        /// <summary>
        /// The setter replaces the whole registration list, so modules registered by the
        /// constructor are dropped unless the new list holds them.
        /// </summary>
        public List<ModuleInfo> ModuleInfoList
        {
            get { return ModuleInfoLst; }
            set { ModuleInfoLst = value; }
        }

        public EnumSynchAppType BaseApplicationType
        {
            get { return this.BaseAppType; }
        }

        public EnumSynchAppType TargetApplicationType
        {
            get { return this.TargetAppType; }
        }
    #endregion
    }

    /// <summary>
    /// Loads one module for one application type; the module name comes from the manager's
    /// registrations when the loader is built.
    /// </summary>
    class ModuleLoader
    {
        private EnumSynchAppType AppType;
        private string ModName;
        ModuleManager ModuleMngrRef;
        private ISynchronizationModule SynModule = null;

        public ModuleLoader(ModuleManager ModuleMngr, EnumSynchAppType Type)
        {
            AppType = Type;
            ModuleInfo mi = null;
            Boolean getInfo = ModuleMngr.GetModuleInfo(Type, ref mi);
            // For an unregistered type ModName stays null and LoadModule returns false without
            // touching the disk.
            if (getInfo)
                this.ModName = mi.ModuleName;
            this.ModuleMngrRef = ModuleMngr;
        }

        public Boolean LoadModule()
        {
            Boolean success = false;
            if (ModName != null && this.AppType != EnumSynchAppType.eNone) {

                // load assembly
                // get dll path
                // -------------------------------------------------------
                Module[] modlist = Assembly.GetExecutingAssembly().GetModules(false);
                // The folder is cut after the last backslash of the module's full path, e.g.
                // ...\bin\Host.dll gives ...\bin\; with no backslash poz is -1 and dllPath is
                // empty.
                Module mod = modlist[0];   // dll or exe
                char ch = '\\';
                string FullQualifiedPath = mod.FullyQualifiedName;
                int poz = FullQualifiedPath.LastIndexOf(ch);
                string dllPath = FullQualifiedPath.Substring(0, poz + 1);

                // LoadFrom throws when the file is missing or not an assembly, so such errors
                // reach the caller of GetBaseModule or GetTargetModule instead of returning false.
                Assembly assem = Assembly.LoadFrom(dllPath + this.ModName + ".dll");
                if (!ReferenceEquals(assem, null))
                {
                    // create instance and store it
                    SynModule = (ISynchronizationModule)assem.CreateInstance(this.ModName + ".SynchronizationModule");
                    if (SynModule != null)
                    {
                        success = true;
                    }
                }
            }
            return success;
        }

        public void FreeModule()
        {
            // Only drops this loader's reference; a module already cached by ModuleManager stays
            // there.
            SynModule = null;
        }

        #region Properties
        public ISynchronizationModule Module
        {
            get { return SynModule; }
        }
        #endregion
    }

    public class ModuleInfo
    {
        public EnumSynchAppType AppType;
        public String ModuleName;
        public String AppName;
        public String FileExtFilter;

        public ModuleInfo(EnumSynchAppType Type, String ModName, String AName, String Filter)
        {
            this.AppType = Type;
            this.ModuleName = ModName;
            this.AppName = AName;
            this.FileExtFilter = Filter;
        }

        /// <summary>
        /// Gives ModuleName as the text form.
        /// </summary>
        override public string ToString() {
            return this.ModuleName;
        }
    }
}
