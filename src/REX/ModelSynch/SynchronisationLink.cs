using System.Linq;

namespace REX.ModelSynch
{
    ///<summary> Application types for Revit synchronization.</summary> 
    public enum EnumSynchAppType
    {
        eNone, eRevit, eEsop, eAsdRnf, eAsdSteel, eAsdFormwork, eRobot, eCbcPro
    }
    ///<summary> Synchronization mode - sending data from Revit or getting data into Revit.</summary> 
    public enum EnumSynchronizationMode
    {
        /// <summary>
        /// Values start at 1, so a zero mode is not a valid member.
        /// </summary>
        eSendTo = 1, eUpdateFrom = 2
    };
    internal enum EnumSynchronizationReturnCode
    {
        eRetCodeOK,
        eRetCodeCannotCreateNewElement,
        eRetCodeCannotEraseElement,
        eRetCodeCannotFindMaterial,
        eRetCodeCannotFindSection
    }
    /// <summary>
    /// Stages passed to progress reporting; loading stages come before update stages.
    /// </summary>
    public enum EnumProgressStage
    {
        StageLoadingSections, StageLoadingMaterials, StageLoadingElements,
        StageUpdateProfiles, StageUpdateMaterials, StageUpdateElements
    }
}
