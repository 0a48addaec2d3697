// Stand-in for the host framework's content generator library: section and material family
// types with the members the synchronization library calls.
using System;

namespace REX.ContentGenerator.Families
{
    /// <summary>
    /// Section family type; two sections are the same when their family names are.
    /// </summary>
    [Serializable]
    public class REXFamilyType_Section
    {
        public string FamilyName;

        /// <summary>
        /// Orders sections by family name; 0 means the same section.
        /// </summary>
        public int CompareTo(REXFamilyType_Section other)
        {
            return string.CompareOrdinal(FamilyName, other.FamilyName);
        }
    }

    /// <summary>
    /// Material family type; materials are told apart by Parameters.Description.NAME.
    /// </summary>
    [Serializable]
    public class REXFamilyType_Material
    {
        public string FamilyName;
        public REXMaterialParameters Parameters = new REXMaterialParameters();
    }

    /// <summary>
    /// Parameters of a material family type.
    /// </summary>
    [Serializable]
    public class REXMaterialParameters
    {
        public REXMaterialDescription Description = new REXMaterialDescription();
    }

    /// <summary>
    /// Description of a material; NAME identifies the material.
    /// </summary>
    [Serializable]
    public class REXMaterialDescription
    {
        public string NAME;
    }
}
