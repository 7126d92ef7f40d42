/*
 * Maps a bound flag to a typeface: true gives Android's default bold typeface and false gives the
 * default regular one; there is no back-conversion.
 */
using System;
using System.Globalization;
using Android.Graphics;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class BoolToBoldValueConverter : MvxValueConverter<bool, Typeface>
    {
        protected override Typeface Convert(bool isBold, Type targetType, object parameter, CultureInfo culture)
        {
            if (isBold)
            {
                return Typeface.DefaultBold;
            }
            return Typeface.Default;
        }
    }
}
