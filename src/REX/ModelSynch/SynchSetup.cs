/*
 * Holds the switches that decide which element attributes are compared, and the settings of a
 * synchronization run. These settings are the owning manager, a file flag and the direction, which
 * defaults to eSendTo.
 */
namespace REX.ModelSynch
{
    class CmpInfo
    {
        internal bool CompareLevels = true;
        internal bool CompareLocation = true;
        internal bool CompareSection = true;
        internal bool CompareMaterial = true;

        /// <summary>
        /// Each of the four attributes maps to its own switch. eAttrUndefined or any other value
        /// returns false, so it is never comparable.
        /// </summary>
        internal bool IsComparable(EnumAttributeType type)
        {
            if (type == EnumAttributeType.eAttrLevels)
                return CompareLevels;
            if (type == EnumAttributeType.eAttrLocation)
                return CompareLocation;
            if (type == EnumAttributeType.eAttrMaterial)
                return CompareMaterial;
            if (type == EnumAttributeType.eAttrSection)
                return CompareSection;
            return false;
        }
    }
    class SynchronizationSetup
    {
        internal SynchronizationManager SynManagerRef;
        internal bool bUseFile = false;
        internal EnumSynchronizationMode SynchMode = EnumSynchronizationMode.eSendTo;  // send or get

        internal SynchronizationSetup(SynchronizationManager SynMan)
        {
            this.SynManagerRef = SynMan;
        }
    }
}
