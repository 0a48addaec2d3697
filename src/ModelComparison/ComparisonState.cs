/*
 * Lists the outcomes a comparison can assign to an element.
 */
namespace ModelComparison
{
   internal enum ComparisonState
   {
      None,
      Equal,
      Different,
      Added,
      Removed,
      Modified,
      Moved
   }
}
