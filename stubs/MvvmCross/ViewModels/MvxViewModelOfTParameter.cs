// Stands in for MvvmCross: base view model that navigation hands a parameter.
namespace MvvmCross.ViewModels
{
    public abstract class MvxViewModel<TParameter> : MvxViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }
}
