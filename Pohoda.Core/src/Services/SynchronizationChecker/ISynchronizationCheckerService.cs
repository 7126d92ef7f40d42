/*
 * Declares a check that takes the text of an attempted action and returns whether synchronization
 * is in progress.
 */
namespace Pohoda.Core.Services.SynchronizationChecker
{
    public interface ISynchronizationCheckerService
    {
        bool CheckIfSynchronizationInProgress(string actionText);
    }
}
