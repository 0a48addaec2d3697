using System;
using System.Collections;
using System.Collections.Generic;
using ModelSynch.Activation;
using REX.ModelSynch;

namespace ModelSynch.Registry
{
    /// <summary>
    /// Load modules.
    /// </summary>
    internal class SynchModuleRegistry
    {
        /// <summary>
        /// Contains all supported modules.
        /// </summary>
        protected List<ModuleInfo> m_listModules;

        /// <summary>
        /// Pointer to REX application.
        /// </summary>
        protected object m_objRex = null;

        /// <summary>
        /// REX intreface handler.
        /// </summary>
        protected object m_objRexHandler = null;

        /// <summary>
        /// Gui appication object.
        /// </summary>
        protected object m_objGuiApplication = null;

        /// <summary>
        /// Pointer to System.Windows.Form parent window.
        /// </summary>
        protected object m_objParent = null;

        /// <summary>
        /// Source data type.
        /// </summary>
        protected EnumSynchAppType m_iSource;

        /// <summary>
        /// Target data type.
        /// </summary>
        protected EnumSynchAppType m_iTarget;

        /// <summary>
        /// Additional info associated with source/target.
        /// </summary>
        protected object m_objSyncInfo = null;

        /// <summary>
        /// Already loaded modules.
        /// </summary>
        protected Hashtable m_arrLoadedModules = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SynchModuleRegistry()
        {
            // The list must exist before FillModules adds to it.
            SetModules(new List<ModuleInfo>());
            FillModules();
            m_objRex = null;
            m_objRexHandler = null;
            // The cache is created after the module list, so nothing can be loaded until the
            // constructor has finished.
            m_arrLoadedModules = new Hashtable();
        }

        /// <summary>
        /// Sync process.
        /// </summary>
        /// <param name="iSource">Source data type.</param>
        /// <param name="iTarget">Target data type.</param>
        /// <param name="objSyncInfo">Custom object with additional info for application.</param>
        internal void SetAppTypes(EnumSynchAppType iSource, EnumSynchAppType iTarget, object objSyncInfo)
        {
            // Changing the types does not clear loaded modules; switching back to a type returns
            // its earlier instance with the objects it received then.
            m_iSource = iSource;
            m_iTarget = iTarget;
            m_objSyncInfo = objSyncInfo;
        }

        /// <summary>
        /// Set REX object.
        /// </summary>
        /// <param name="objRex">Application object.</param>
        internal void SetPrimaryAppObject(object objRex)
        {
            m_objRex = objRex;
        }

        /// <summary>
        /// Set REX interface handler.
        /// </summary>
        /// <param name="objRexHandler">Handler.</param>
        internal void SetSecondaryAppObject(object objRexHandler)
        {
            m_objRexHandler = objRexHandler;
        }

        /// <summary>
        /// Set GUI application object.
        /// </summary>
        /// <param name="objGuiApplication">Application object.</param>
        internal void SetPrimaryOptions(object objGuiApplication)
        {
            m_objGuiApplication = objGuiApplication;
        }

        /// <summary>
        /// Set parent window.
        /// </summary>
        /// <param name="objParent">Window pointer.</param>
        internal void SetSecondaryOptions(object objParent)
        {
            m_objParent = objParent;
        }

        /// <summary>
        /// Fill information about the modules.
        /// </summary>
        private void FillModules()
        {
            // Every type gets one entry with its own name and description, and TryFindModule
            // returns the first match in this order.
            FillInfo(EnumSynchAppType.eAsdFormwork, "REX.ModelSynch.AsdFrm", REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_AsdFrmName(), REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_AsdFrmDescription());
            FillInfo(EnumSynchAppType.eAsdSteel, "REX.ModelSynch.AsdSteel", REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_AsdSteelName(), REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_AsdSteelDescription());
            FillInfo(EnumSynchAppType.eRevit, "REX.ModelSynch.Rvt", REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_RevitName(), REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_RevitDescription());
            FillInfo(EnumSynchAppType.eRobot, "REX.ModelSynch.Rsa", REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_RobotName(), REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_RobotDescription());
        }

        /// <summary>
        /// Add module description.
        /// </summary>
        /// <param name="iType">Module type.</param>
        /// <param name="strName">Module assembly name.</param>
        /// <param name="strDescription">Module name.</param>
        /// <param name="strDefaultQueryPrefix">Description.</param>
        private void FillInfo(EnumSynchAppType iType, string strName, string strDescription, string strDefaultQueryPrefix)
        {
            GetModules().Add(new ModuleInfo(iType, strName, strDescription, strDefaultQueryPrefix));
        }

        /// <summary>
        /// Find module description by interoperability type.
        /// </summary>
        /// <param name="iType">Module type.</param>
        /// <param name="rInfo">Output variable.</param>
        /// <returns>True if module found by interoperability type.</returns>
        public bool TryFindModule(EnumSynchAppType iType, ref ModuleInfo rInfo)
        {
            // Linear search; the list holds one entry per supported application type.
            List<ModuleInfo> arrModules = GetModules();

            foreach (ModuleInfo item in arrModules)
            {
                if (item.AppType == iType)
                {
                    // rInfo is left untouched when nothing matches, so callers should check the
                    // return value rather than the variable.
                    rInfo = item;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Get synchronization module for source.
        /// </summary>
        /// <returns>Module instance.</returns>
        public ISynchronizationModule GetPrimaryModule()
        {
            ISynchronizationModule objModule = null;
            // Modules are cached per application type, not per role, so if source and target are
            // the same type the target call returns the source instance, already set up with the
            // primary objects.
            if (m_arrLoadedModules.Contains(m_iSource))
            {
                // Module already loaded.
                return (ISynchronizationModule)(m_arrLoadedModules[m_iSource]);
            }

            // Get module information.
            ModuleActivator objLoader = new ModuleActivator(this, m_iSource);
            
            // When the assembly is not found nothing is cached, so the caller gets null and every
            // later call searches for the assembly again.
            if (objLoader.FindModuleAssembly() == true)
            {
                // Create module instance.
                objModule = objLoader.CreateModuleInstance();
                // Check interface implementation.
                if (objModule == null) throw new Exception("Module doesn't implement ISynchronizationModule.");
                // The module is cached before SetApplicationObject runs, so if that call throws,
                // the next call returns the cached instance without retrying setup.
                m_arrLoadedModules.Add(m_iSource, objModule);
                // Set parameters.
                objModule.SetApplicationObject(m_objRex, m_objSyncInfo, m_objGuiApplication);
            }

            return objModule;
        }

        /// <summary>
        /// Get synchronization module for target.
        /// </summary>
        /// <returns>Module instance.</returns>
        public ISynchronizationModule GetSecondaryModule()
        {
            ISynchronizationModule objModule = null;
            // A cached module is returned as it is, even if the handler or parent window has
            // changed since it was loaded.
            if (m_arrLoadedModules.Contains(m_iTarget))
            {
                return (ISynchronizationModule)(m_arrLoadedModules[m_iTarget]);
            }

            ModuleActivator objLoader = new ModuleActivator(this, m_iTarget);
            
            if (objLoader.FindModuleAssembly() == true)
            {
                objModule = objLoader.CreateModuleInstance();
                if (objModule == null) throw new Exception("Module doesn't implement ISynchronizationModule.");
                // Hashtable.Add throws on a duplicate key, which the Contains check above prevents
                // as long as calls for the same type do not overlap on different threads.
                m_arrLoadedModules.Add(m_iTarget, objModule);
                // Set parameters.
                if (m_objRexHandler != null)
                    objModule.SetApplicationObject(m_objRexHandler, m_objSyncInfo, m_objParent);
            }

            return objModule;
        }

        /// <summary>
        /// Get part of default query for specific target type.
        /// </summary>
        /// <returns>Part of default query string for specific target.</returns>
        internal string GetSecondaryName()
        {
            string strDefaultQueryPrefix = "";
            // An unknown target type falls through every case and returns an empty string, not
            // null.
            switch (m_iTarget)
            {
            case EnumSynchAppType.eAsdFormwork:
                strDefaultQueryPrefix = REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_AsdFrmQueryPrefixDescription();
                break;
            case EnumSynchAppType.eAsdSteel:
                strDefaultQueryPrefix = REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_AsdSteelQueryPrefixDescription();
                break;
            case EnumSynchAppType.eRevit:
                strDefaultQueryPrefix = REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_RevitQueryPrefixDescription();
                break;
            case EnumSynchAppType.eRobot:
                strDefaultQueryPrefix = REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_RobotQueryPrefixDescription();
                break;
            }
            return strDefaultQueryPrefix;
        }

        /// <summary>
        /// Get target type (eg. "as FormWork object").
        /// </summary>
        /// <returns>String expression.</returns>
        internal string GetSecondaryDescription()
        {
            string strRexQueryTargetDescription = "";
            // Returns an empty string for a target type with no case below.
            switch (m_iTarget)
            {
            case EnumSynchAppType.eAsdFormwork:
                strRexQueryTargetDescription = REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_AsdFrmTypeQueryDescription();
                break;
            case EnumSynchAppType.eAsdSteel:
                strRexQueryTargetDescription = REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_AsdSteelTypeQueryDescription();
                break;
            case EnumSynchAppType.eRevit:
                strRexQueryTargetDescription = REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_RevitTypeQueryDescription();
                break;
            case EnumSynchAppType.eRobot:
                strRexQueryTargetDescription = REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_RobotTypeQueryDescription();
                break;
            }
            return strRexQueryTargetDescription;
        }

        /// <summary>
        /// Get target type (eg. "Get FormWork objects").
        /// </summary>
        /// <returns>String expression.</returns>
        internal string GetSecondaryCategory()
        {
            string strRexQueryTargetDescription = "";
            // Returns an empty string for a target type with no case below.
            switch (m_iTarget)
            {
            case EnumSynchAppType.eAsdFormwork:
                strRexQueryTargetDescription = REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_DescriptionConvertAsdFormworkObjects();
                break;
            case EnumSynchAppType.eAsdSteel:
                strRexQueryTargetDescription = REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_DescriptionConvertAsdSteelObjects();
                break;
            case EnumSynchAppType.eRevit:
                strRexQueryTargetDescription = REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_DescriptionConvertRevitObjects();
                break;
            case EnumSynchAppType.eRobot:
                strRexQueryTargetDescription = REX.ModelSynch.Resources.Strings.Texts.ModuleLoader_DescriptionConvertRobotObjects();
                break;
            }
            return strRexQueryTargetDescription;
        }

        #region Properties

        /// <summary>
        /// Get supported modules.
        /// </summary>
        public List<ModuleInfo> GetModules()
        {
            // Returns the live list, not a copy, so changes made by callers affect TryFindModule.
            return m_listModules;
        }

        /// <summary>
        /// Set supported modules.
        /// </summary>
        public void SetModules(List<ModuleInfo> listModules)
        {
            // Replaces the list without reloading anything; modules already cached stay in use.
            m_listModules = listModules;
        }

        /// <summary>
        /// Get source type.
        /// </summary>
        public EnumSynchAppType GetPrimaryAppType() { return m_iSource; }

        /// <summary>
        /// Get target type.
        /// </summary>
        public EnumSynchAppType GetSecondaryAppType() { return m_iTarget; }

        #endregion
    }
}
