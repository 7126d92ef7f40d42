// Stands in for MvvmCross: shows a view for a "true" value (true, a non-zero number, a non-empty
// string, any other non-null object) and collapses it otherwise.
using System;
using System.Globalization;
using MvvmCross.UI;

namespace MvvmCross.Plugin.Visibility
{
    public class MvxVisibilityValueConverter : MvxBaseVisibilityValueConverter
    {
        protected override MvxVisibility Convert(object value, object parameter, CultureInfo culture)
            => IsTrue(value) ? MvxVisibility.Visible : MvxVisibility.Collapsed;

        private static bool IsTrue(object value)
        {
            switch (value)
            {
                case null:
                    return false;
                case bool flag:
                    return flag;
                case string text:
                    return text.Length > 0;
                case IConvertible number when IsNumber(number):
                    return number.ToDouble(CultureInfo.InvariantCulture) != 0;
                default:
                    return true;
            }
        }

        private static bool IsNumber(IConvertible value)
        {
            var code = value.GetTypeCode();
            return code >= TypeCode.SByte && code <= TypeCode.Decimal;
        }
    }
}
