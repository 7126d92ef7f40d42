// Stands in for MvvmCross: the platform-neutral application that the setup initializes.
namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();
    }
}
