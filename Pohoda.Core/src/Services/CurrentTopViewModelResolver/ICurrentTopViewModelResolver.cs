/*
 * Exposes the topmost view model under several interfaces, from the plain MvvmCross view model to
 * the busy-action, progress, detail and after-appear roles. WaitUntilAvailable returns a task for
 * a view model produced by the supplied function and takes a CancellationToken that ends the wait.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Pohoda.Core.ViewModels;

namespace Pohoda.Core.Services.CurrentTopViewModelResolver
{
    public interface ICurrentTopViewModelResolver
    {
        IMvxViewModel TopMvxViewModel { get; }

        IViewModel TopViewModel { get; }

        IBusyActionSupportViewModel TopBusyActionSupportViewModel { get; }

        IProgressIndicatorViewModel TopProgressIndicatorViewModel { get; }

        IEditableEntityDetailViewModel TopDetailViewModel { get; }

        IAfterViewAppearedRegistrar TopAfterViewAppearedRegistrar { get; }

        Task<TViewModel> WaitUntilAvailable<TViewModel>(Func<TViewModel> getViewModelFunc, CancellationToken cancellationToken);
    }
}
