// Stands in for MvvmCross: the arguments of a navigation event; a handler may cancel it.
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation.EventArguments
{
    public class MvxNavigateEventArgs : IMvxNavigateEventArgs
    {
        public MvxNavigateEventArgs(IMvxViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public IMvxViewModel ViewModel { get; }

        public bool Cancel { get; set; }
    }
}
