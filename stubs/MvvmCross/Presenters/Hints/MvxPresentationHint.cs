// Stands in for MvvmCross: a request to the presenter to change what is shown.
namespace MvvmCross.Presenters.Hints
{
    public abstract class MvxPresentationHint
    {
    }
}
