/*
 * Declares an empty settings class with no members or behavior.
 */
namespace REX.ModelSynch
{
    class SynchronizationSettings
    {
    }
}
