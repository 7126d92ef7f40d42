/*
 * Turns an HTML string into styled Android text through HtmlCompat.FromHtml with flag 0, which is
 * the legacy parsing mode.
 */
using Android.Text;
using AndroidX.Core.Text;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Pohoda.Droid.Converters
{
    public class FromHtmlValueConverter : MvxValueConverter<string, ISpanned>
    {
        protected override ISpanned Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return HtmlCompat.FromHtml(value, 0);
        }
    }
}
