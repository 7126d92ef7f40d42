/*
 * Helper for view models that return a result through a close completion source. It cancels a
 * still-pending result when the view is destroyed.
 */
using MvvmCross.ViewModels;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using Velsara.Common.Util;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Hints;

namespace Pohoda.Core.ViewModels
{
    public static class ViewModelNavigationExtensions
    {
        public static void CancelCloseCompletionSourceWhenViewDestroyed<TResult>(
            this IMvxViewModelResult<TResult> viewModel, bool viewFinishing)
        {
            // Only a finishing view triggers cancellation; any other destroy leaves the source
            // untouched.
            if (viewFinishing)
            {
                // A null source, or a task that has already completed or faulted, is left alone.
                // TrySetCanceled also does not throw if the task completes in the meantime.
                if (viewModel.CloseCompletionSource?.Task.IsCompleted == false &&
                    !viewModel.CloseCompletionSource.Task.IsFaulted)
                {
                    viewModel.CloseCompletionSource.TrySetCanceled();
                }
            }
        }
    }
}
