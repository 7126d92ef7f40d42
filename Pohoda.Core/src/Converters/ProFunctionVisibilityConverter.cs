using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// Shows the mark of a PRO function (one the licence does not include) when the value says so.
    /// </summary>
    public class ProFunctionVisibilityConverter : MvxBaseVisibilityValueConverter<bool>
    {
        protected override MvxVisibility Convert(bool value, object parameter, CultureInfo culture)
        {
            return value ? MvxVisibility.Visible : MvxVisibility.Collapsed;
        }
    }
}
