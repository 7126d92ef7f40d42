using System;
using System.Threading.Tasks;

namespace Velsara.Common.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Lets a task that is no longer awaited run to its end; a later failure is observed, so it is
        /// never reported as unobserved.
        /// </summary>
        public static void IgnoreErrorsUntilCompleted(this Task task)
        {
            task.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }

        /// <summary>
        /// Lets a task that is not awaited run to its end and hands its failure, if any, to onError.
        /// </summary>
        public static void LogErrorsIfFailed(this Task task, Action<Exception> onError)
        {
            task.ContinueWith(t => onError(t.Exception.GetBaseException()), TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
