// Stands in for MvvmCross: a view model that takes a parameter and returns a result.
namespace MvvmCross.ViewModels
{
    public interface IMvxViewModel<in TParameter, TResult> : IMvxViewModel<TParameter>, IMvxViewModelResult<TResult>
    {
    }
}
