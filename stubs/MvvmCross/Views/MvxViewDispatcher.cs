// Stands in for MvvmCross: a view dispatcher that asks the registered presenter to show views
// and change the presentation, on the main thread. Off a device the work runs on the calling
// thread; a platform dispatcher overrides that.
using System;
using System.Threading.Tasks;
using MvvmCross.Base;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace MvvmCross.Views
{
    public class MvxViewDispatcher : MvxMainThreadAsyncDispatcher, IMvxViewDispatcher
    {
        private readonly IMvxViewPresenter presenter;

        public MvxViewDispatcher(IMvxViewPresenter presenter)
        {
            this.presenter = presenter;
        }

        public override bool IsOnMainThread => true;

        public override bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            try
            {
                action();
            }
            catch (Exception) when (maskExceptions)
            {
            }
            return true;
        }

        public async Task<bool> ShowViewModel(MvxViewModelRequest request)
        {
            var shown = false;
            await ExecuteOnMainThreadAsync(async () => shown = await presenter.Show(request), false).ConfigureAwait(false);
            return shown;
        }

        public async Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            var changed = false;
            await ExecuteOnMainThreadAsync(async () => changed = await presenter.ChangePresentation(hint), false).ConfigureAwait(false);
            return changed;
        }
    }
}
