/*
 * Shortcuts to load a view model by type through IMvxViewModelLoader, either with no parameters or
 * with an object written into an MvxBundle for the request; both pass null saved state and null
 * navigation arguments.
 */
using MvvmCross.Navigation.EventArguments;
using MvvmCross.ViewModels;

namespace Pohoda.Core.Extensions
{
    public static class MvxViewModelLoaderExtensions
    {
        public static IMvxViewModel LoadViewModel<TViewModel>(this IMvxViewModelLoader loader)
            where TViewModel : IMvxViewModel
        {
            return loader.LoadViewModel(new MvxViewModelRequest<TViewModel>(), null, (IMvxNavigateEventArgs)null);
        }

        public static IMvxViewModel LoadViewModel<TViewModel>(this IMvxViewModelLoader loader, object parameters)
            where TViewModel : IMvxViewModel
        {
            var mvxBundle = new MvxBundle();
            // The bundle carries the parameters object into the request as its parameter values.
            mvxBundle.Write(parameters);

            return loader.LoadViewModel(new MvxViewModelRequest<TViewModel>(mvxBundle, null), null, (IMvxNavigateEventArgs)null);
        }
    }
}
