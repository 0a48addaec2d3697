/*
 * Defines named synchronization stages from Idle through Complete, followed by Mode.
 */
namespace ModelSynchronization
{
    enum SynchronizationStage
    {
        Idle,
        Reload,
        Prepare,
        Link,
        Commit,
        Complete,
        Mode
    }
}
