// Stands in for MvvmCross: a view model that returns a result to the caller that navigated to
// it; navigation completes the source when the view model is closed with a result.
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModelResult<TResult> : IMvxViewModel
    {
        TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }
}
