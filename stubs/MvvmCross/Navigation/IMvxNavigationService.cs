// Stands in for MvvmCross: navigation between view models, with parameters and results.
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation
{
    /// <summary>
    /// The bool forms report whether the view model was shown; the TResult forms finish with the
    /// value passed to Close with a result, or default.
    /// </summary>
    public interface IMvxNavigationService
    {
        event EventHandler<IMvxNavigateEventArgs> WillNavigate;

        Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel;

        Task<bool> Navigate<TViewModel, TParameter>(TParameter param, CancellationToken cancellationToken = default) where TViewModel : IMvxViewModel<TParameter>;

        Task<TResult> Navigate<TViewModel, TResult>() where TViewModel : IMvxViewModelResult<TResult>;

        Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param) where TViewModel : IMvxViewModel<TParameter, TResult>;

        Task<bool> Navigate(Type viewModelType);

        Task<bool> Navigate<TParameter>(Type viewModelType, TParameter param, CancellationToken cancellationToken = default);

        Task<TResult> Navigate<TParameter, TResult>(Type viewModelType, TParameter param);

        Task<TResult> Navigate<TResult>(Type viewModelType);

        Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default);

        Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default);

        Task<bool> ChangePresentation(MvxPresentationHint hint);
    }
}
