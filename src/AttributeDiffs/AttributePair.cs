/*
 * Holds a fixed pairing of a model attribute type with the comparison state recorded for it. Both
 * values are set once in the constructor and are read back only through the two getter methods.
 */
namespace AttributeDiffs
{
   #region Class: AttributePair
   /// <summary>
   /// Class: AttributePair
   /// </summary>
   internal class AttributePair
   {
      private REX.ModelSynch.EnumAttributeType attributeType;
      private ModelComparison.ComparisonState state;

      internal AttributePair(REX.ModelSynch.EnumAttributeType type, ModelComparison.ComparisonState state)
      {
         this.attributeType = type;
         this.state = state;
      }

      #region Properties

      internal REX.ModelSynch.EnumAttributeType GetAttributeType() { return attributeType; }
      internal ModelComparison.ComparisonState GetState() { return state; }
      #endregion
   }
   #endregion
}
