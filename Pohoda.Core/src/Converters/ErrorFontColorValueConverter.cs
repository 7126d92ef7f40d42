/*
 * Picks the error font color for true and the normal font color for false.
 */
using System.Drawing;
using System.Globalization;
using MvvmCross.Plugin.Color;

namespace Pohoda.Core.Converters
{
    public class ErrorFontColorValueConverter : MvxColorValueConverter<bool>
    {
        protected override Color Convert(bool isError, object parameter, CultureInfo culture)
        {
            return isError ? FontColors.ErrorColor : FontColors.NormalColor;
        }
    }
}
