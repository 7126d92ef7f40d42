// Stands in for MvvmCross: what a navigation event tells its handlers.
namespace MvvmCross.Navigation.EventArguments
{
    public interface IMvxNavigateEventArgs
    {
        MvvmCross.ViewModels.IMvxViewModel ViewModel { get; }

        bool Cancel { get; set; }
    }
}
