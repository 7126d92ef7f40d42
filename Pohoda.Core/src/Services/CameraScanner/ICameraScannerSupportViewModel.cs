/*
 * Combines searching, busy actions, progress indication and after-appear registration with the
 * scanner service, an async MvvmCross command that shows it and a button visibility flag.
 */
using MvvmCross.Commands;
using Pohoda.Core.ViewModels;

namespace Pohoda.Core.Services.CameraScanner
{
    public interface ICameraScannerSupportViewModel : ISearchableViewModel, IBusyActionSupportViewModel, IProgressIndicatorViewModel, IAfterViewAppearedRegistrar
    {
        ICameraScannerService CameraScannerService { get; }

        IMvxAsyncCommand ShowCameraScannerCommand { get; }

        bool IsShowCameraScannerButtonVisible { get; }
    }
}
