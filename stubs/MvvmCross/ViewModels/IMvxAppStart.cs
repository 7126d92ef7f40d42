// Stands in for MvvmCross: starts the application by navigating to its first view model.
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public interface IMvxAppStart
    {
        void Start(object hint = null);

        Task StartAsync(object hint = null);
    }
}
