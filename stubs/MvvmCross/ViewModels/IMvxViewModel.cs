// Stands in for MvvmCross: a view model and the lifecycle that navigation and views run on it.
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModel
    {
        void ViewCreated();

        void ViewAppearing();

        void ViewAppeared();

        void ViewDisappearing();

        void ViewDisappeared();

        void ViewDestroy(bool viewFinishing = true);

        void SaveState(IMvxBundle state);

        void ReloadState(IMvxBundle state);

        void Prepare();

        Task Initialize();

        Task InitializeTask { get; set; }
    }
}
