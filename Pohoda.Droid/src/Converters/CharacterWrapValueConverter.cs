/*
 * Replaces every ordinary space with a no-break space (U+00A0) so the text cannot wrap at spaces;
 * null, empty or all-whitespace input is returned unchanged.
 */
using System;
using System.Globalization;
using Velsara.Common.Extensions;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class CharacterWrapValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.IsNullOrWhiteSpace())
            {
                return value;
            }
            return value.Replace(" ", "\u00A0");
        }
    }
}
