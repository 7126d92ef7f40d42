// Stands in for MvvmCross: creates the view model (constructor injection), runs its start-up
// lifecycle through the loader, tells WillNavigate handlers (who may cancel), asks the view
// dispatcher to show it, and for a result view model waits until Close hands the result back.
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Exceptions;
using MvvmCross.IoC;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Navigation
{
    public class MvxNavigationService : IMvxNavigationService
    {
        private readonly IMvxViewModelLoader viewModelLoader;
        private readonly IMvxViewDispatcher viewDispatcher;

        /// <summary>The IoC provider is taken for the callers' constructor form; view models are built by the loader.</summary>
        public MvxNavigationService(IMvxViewModelLoader viewModelLoader, IMvxViewDispatcher viewDispatcher, IMvxIoCProvider iocProvider)
        {
            this.viewModelLoader = viewModelLoader;
            this.viewDispatcher = viewDispatcher;
        }

        public event EventHandler<IMvxNavigateEventArgs> WillNavigate;

        public Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel
            => Navigate(typeof(TViewModel));

        public Task<bool> Navigate<TViewModel, TParameter>(TParameter param, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>
            => Navigate(typeof(TViewModel), param, cancellationToken);

        public async Task<TResult> Navigate<TViewModel, TResult>() where TViewModel : IMvxViewModelResult<TResult>
        {
            var request = new MvxViewModelInstanceRequest(typeof(TViewModel));
            var viewModel = viewModelLoader.LoadViewModel(request, null, null);
            return await ShowAndWaitForResult<TResult>(request, viewModel).ConfigureAwait(false);
        }

        public async Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param) where TViewModel : IMvxViewModel<TParameter, TResult>
        {
            var request = new MvxViewModelInstanceRequest(typeof(TViewModel));
            var viewModel = viewModelLoader.LoadViewModel(request, param, null, null);
            return await ShowAndWaitForResult<TResult>(request, viewModel).ConfigureAwait(false);
        }

        public Task<bool> Navigate(Type viewModelType)
        {
            var request = new MvxViewModelInstanceRequest(viewModelType);
            return Show(request, viewModelLoader.LoadViewModel(request, null, null));
        }

        /// <summary>A navigation that is cancelled before it starts does not happen.</summary>
        public Task<bool> Navigate<TParameter>(Type viewModelType, TParameter param, CancellationToken cancellationToken = default)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return Task.FromResult(false);
            }

            var request = new MvxViewModelInstanceRequest(viewModelType);
            return Show(request, viewModelLoader.LoadViewModel(request, param, null, null));
        }

        /// <summary>The view model must take a TParameter and return a TResult.</summary>
        public async Task<TResult> Navigate<TParameter, TResult>(Type viewModelType, TParameter param)
        {
            var request = new MvxViewModelInstanceRequest(viewModelType);
            var viewModel = viewModelLoader.LoadViewModel(request, param, null, null);
            return await ShowAndWaitForResult<TResult>(request, viewModel).ConfigureAwait(false);
        }

        /// <summary>The view model must return a TResult; the caller gets it when the view model is closed with a result.</summary>
        public async Task<TResult> Navigate<TResult>(Type viewModelType)
        {
            var request = new MvxViewModelInstanceRequest(viewModelType);
            var viewModel = viewModelLoader.LoadViewModel(request, null, null);
            return await ShowAndWaitForResult<TResult>(request, viewModel).ConfigureAwait(false);
        }

        /// <summary>A close that is cancelled before it starts does not happen.</summary>
        public Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default)
            => cancellationToken.IsCancellationRequested
                ? Task.FromResult(false)
                : viewDispatcher.ChangePresentation(new MvxClosePresentationHint(viewModel));

        /// <summary>
        /// Closes the view and hands the result to the caller waiting on the navigation; a close
        /// that is cancelled before it starts does neither. The view model lets go of the source
        /// while its view closes, so the view going away does not cancel the caller's wait.
        /// </summary>
        public async Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return false;
            }

            var completion = viewModel.CloseCompletionSource;
            viewModel.CloseCompletionSource = null;
            var closed = await Close((IMvxViewModel)viewModel).ConfigureAwait(false);
            completion?.TrySetResult(result);
            return closed;
        }

        public Task<bool> ChangePresentation(MvxPresentationHint hint) => viewDispatcher.ChangePresentation(hint);

        private async Task<bool> Show(MvxViewModelInstanceRequest request, IMvxViewModel viewModel)
        {
            var args = new MvxNavigateEventArgs(viewModel);
            WillNavigate?.Invoke(this, args);
            if (args.Cancel)
            {
                return false;
            }

            request.ViewModelInstance = viewModel;
            return await viewDispatcher.ShowViewModel(request).ConfigureAwait(false);
        }

        /// <summary>
        /// A cancelled source (the view went away without a result) or a view that was not shown
        /// gives the caller the default result.
        /// </summary>
        private async Task<TResult> ShowAndWaitForResult<TResult>(MvxViewModelInstanceRequest request, IMvxViewModel viewModel)
        {
            if (!(viewModel is IMvxViewModelResult<TResult> resultViewModel))
            {
                throw new MvxException("View model {0} does not return a result of type {1}",
                    viewModel.GetType().FullName, typeof(TResult).FullName);
            }

            var completion = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            resultViewModel.CloseCompletionSource = completion;

            if (!await Show(request, viewModel).ConfigureAwait(false))
            {
                return default;
            }

            try
            {
                var result = await completion.Task.ConfigureAwait(false);
                return result is TResult typed ? typed : default;
            }
            catch (OperationCanceledException)
            {
                return default;
            }
        }
    }
}
