/*
 * Exposes the top MvvmCross view model, supplied by subclasses, under several role interfaces, and
 * waits for a view model to appear by polling.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;

namespace Pohoda.Core.Services.CurrentTopViewModelResolver
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public abstract class CurrentTopViewModelResolverBase : ICurrentTopViewModelResolver
    {
        public abstract IMvxViewModel TopMvxViewModel { get; }

        /// <summary>
        /// Each typed property uses 'as', so it is null when the top view model lacks that
        /// interface or when there is none.
        /// </summary>
        public IViewModel TopViewModel => TopMvxViewModel as IViewModel;

        public IEditableEntityDetailViewModel TopDetailViewModel => TopMvxViewModel as IEditableEntityDetailViewModel;

        public IBusyActionSupportViewModel TopBusyActionSupportViewModel => TopMvxViewModel as IBusyActionSupportViewModel;

        public IProgressIndicatorViewModel TopProgressIndicatorViewModel => TopMvxViewModel as IProgressIndicatorViewModel;

        public IAfterViewAppearedRegistrar TopAfterViewAppearedRegistrar => TopMvxViewModel as IAfterViewAppearedRegistrar;

        /// <inheritdoc />
        public async Task<TViewModel> WaitUntilAvailable<TViewModel>(Func<TViewModel> getViewModelFunc, CancellationToken cancellationToken)
        {
            var viewModel = getViewModelFunc();
            // Polls every 20 ms until the function returns non-null; cancelling the token makes
            // Task.Delay throw, and without cancellation the loop has no limit.
            while (viewModel == null)
            {
                await Task.Delay(TimeSpan.FromMilliseconds(20), cancellationToken);
                viewModel = getViewModelFunc();
            }

            return viewModel;
        }
    }
}
