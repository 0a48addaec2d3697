/*
 * Pairs an element from the first model with its counterpart in the second and classifies the
 * pair. CompareElements sets the state from the elements' own Compare, which also fills the
 * differences list, giving Equal or Different, or it sets Added or Removed when only one side
 * exists. GetChangedLevelData reads that state, so it yields level data only after a comparison
 * has marked the pair Added or Removed.
 */
using System.Collections.Generic;
using REX.Common.Geometry;

namespace ModelComparison
{
   internal class ModelElementComparison
   {
      #region Member
      internal List<AttributeDiffs.AttributePair> attributes;
      internal ComparisonState state;
      internal ComparisonState savedState;
      internal List<REX.ModelSynch.EnumDiff> differences;
      internal REX.ModelSynch.ModelElementBase firstElement = null, secondElement = null;
      #endregion

      #region Constructor
      /// <summary>
      /// Constructor.
      /// </summary>
      public ModelElementComparison(REX.ModelSynch.ModelElementBase elem1, REX.ModelSynch.ModelElementBase elem2)
      {
         firstElement = elem1;
         secondElement = elem2;
         // The state starts as Different, and it stays Different if CompareElements finds both
         // elements null.
         state = ComparisonState.Different;
         attributes = new List<AttributeDiffs.AttributePair>();
         differences = new List<REX.ModelSynch.EnumDiff>();
      }
      #endregion

      #region // methods
      internal void CompareElements(a.ProgressTracker progress)
      {
         if (firstElement == null && secondElement == null)
            return;

         if (firstElement != null && secondElement != null)
         {
            // The list is cleared so that results from an earlier call do not carry over into this
            // one.
            differences.Clear();
            state = (firstElement.Compare(secondElement, ref differences) == REX.ModelSynch.EnumCompareResult.eCmpResEqual) ? ComparisonState.Equal : ComparisonState.Different;
         }
         else
         {
            // With only the second element present the pair is Added, with only the first Removed.
            state = (firstElement == null) ? ComparisonState.Added : ComparisonState.Removed;
         }
      }

      internal void MarkFirstDeleted()
      {
         // There is no null check here, so call this only when the first element exists.
         firstElement.Mark4Delete = true;
      }

      internal void MarkSecondDeleted()
      {
         secondElement.Mark4Delete = true;
      }

      internal System.Collections.Generic.List<REX.ModelSynch.Data.DataLevel> GetChangedLevelData()
      {
         if (state == ComparisonState.Added)
         {
            if (secondElement != null)
               return secondElement.GetLevelData();
         }
         else if (state == ComparisonState.Removed)
         {
            if (firstElement != null)
               return firstElement.GetLevelData();
         }
         // Null is returned for Equal or Different pairs, and for Added or Removed pairs whose
         // element is missing.
         return null;
      }
      #endregion
   }
}
