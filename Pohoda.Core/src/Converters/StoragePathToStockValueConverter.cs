using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// The stock of a storage path: its first part, before the first "/".
    /// </summary>
    public class StoragePathToStockValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(value))
                return string.Empty;

            return value.Split('/')[0].Trim();
        }
    }
}
