/*
 * Answers whether a class or attribute is allowed; both checks always return false.
 */
namespace REX.ModelSynch
{
    class ClassAttributeManager
    {
        public bool IsClassAllowed(string className)
        {
            return false;
        }

        public bool IsAttributeAllowed(string className, string attributeName)
        {
            return false;
        }
    }
}
