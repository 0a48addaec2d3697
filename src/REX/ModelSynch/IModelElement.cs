namespace REX.ModelSynch
{
    public interface IModelElement
    {
        EnumCompareResult CompareAttribute(IModelElement other, EnumAttributeType attr);
        UniqueId GetUniqueId();
        string ToText();
    }
    /// <summary>
    /// Attribute kinds that a comparison can be limited to.
    /// </summary>
    public enum EnumAttributeType
    {
        eAttrUndefined,
        eAttrLevels,
        eAttrLocation,
        eAttrSection,
        eAttrMaterial
    }
    /// <summary> Enumeration of possible compare results. </summary>
    public enum EnumCompareResult
    {
        /// <summary>
        /// NotCompared is the default value of the enum.
        /// </summary>
        eCmpResNotCompared, eCmpResEqual, eCmpResDifferent
    }
    /// <summary> Enumeration of possible different member part. </summary>
    public enum EnumDiff
    {
        eDiffSection = 1,
        eDiffMaterial = 2,
        eDiffLevels = 3,
        eDiffLocation = 4,
        eDiffGeometry = 5,
    }
    /// <summary> Enumeration of change info between structural engineering model and Revit model.</summary>
    internal enum EnumChangeState
    {
        eChStNotCompared,
        eChStEqual,
        eChStNotEqual,
        eChStSynchLeft,
        eChStSynchRight,
        eChStErrorLeft,
        eChStErrorRight
    }
}
