using System;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace Pohoda.Core.Converters
{
    public class PhSyncLockedValueConverter : MvxBaseVisibilityValueConverter<DateTime?>
    {
        protected override MvxVisibility Convert(DateTime? value, object parameter, CultureInfo culture)
        {
            // The lock indicator is visible exactly when a timestamp is present.
            if (!value.HasValue)
            {
                return MvxVisibility.Collapsed;
            }

            return MvxVisibility.Visible;
        }
    }
}
