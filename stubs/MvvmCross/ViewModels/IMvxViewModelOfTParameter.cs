// Stands in for MvvmCross: a view model that navigation hands a parameter.
namespace MvvmCross.ViewModels
{
    public interface IMvxViewModel<in TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }
}
