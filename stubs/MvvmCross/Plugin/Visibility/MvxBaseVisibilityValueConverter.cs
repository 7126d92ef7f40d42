// Stands in for MvvmCross: base of converters from any value to an MvxVisibility.
namespace MvvmCross.Plugin.Visibility
{
    public abstract class MvxBaseVisibilityValueConverter : MvxBaseVisibilityValueConverter<object>
    {
    }
}
