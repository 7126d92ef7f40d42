/*
 * Resolves DroidLocalizedIconProvider from the MvvmCross IoC container on every conversion and
 * returns its icon id for the bound string.
 */
using Pohoda.Droid.Providers;
using System;
using System.Globalization;
using MvvmCross;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class DroidLocalizedIconValueConverter : MvxValueConverter<string, int>
    {
        protected override int Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return Mvx.IoCProvider.Resolve<DroidLocalizedIconProvider>().GetIcon(value);
        }
    }
}
