namespace AttributeDiffs
{
   #region Class: AttributePair
   /// <summary>
   /// Class: AttributePair
   /// </summary>
   internal class AttributePair
   {
      /// <summary>
      /// Pairs an attribute type with its comparison result; both values are fixed at construction.
      /// </summary>
      private REX.ModelSynch.EnumAttributeType attributeType;
      private Uv3KvfCcXDQ58gh2mj.ComparisonState state;

      internal AttributePair(REX.ModelSynch.EnumAttributeType type, Uv3KvfCcXDQ58gh2mj.ComparisonState state)
      {
         this.attributeType = type;
         this.state = state;
      }

      #region Properties

      internal REX.ModelSynch.EnumAttributeType GetAttributeType() { return attributeType; }
      internal Uv3KvfCcXDQ58gh2mj.ComparisonState GetState() { return state; }
      #endregion
   }
   #endregion
}
