/*
 * Shows a text view only when its string has visible content.
 */
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace Pohoda.Core.Converters
{
    public class HideEmptyTextVisibilityValueConverter : MvxBaseVisibilityValueConverter<string>
    {
        protected override MvxVisibility Convert(string value, object parameter, CultureInfo culture)
        {
            // Null, empty and whitespace-only strings all collapse the view.
            if (!string.IsNullOrWhiteSpace(value))
            {
                return MvxVisibility.Visible;
            }
            return MvxVisibility.Collapsed;
        }
    }
}
