// Stands in for MvvmCross: platform-neutral visibility of a view.
namespace MvvmCross.UI
{
    public enum MvxVisibility
    {
        Visible,
        Collapsed,
        Hidden
    }
}
