// Stands in for MvvmCross: base of converters from a value to an MvxVisibility. A value of
// another type gives no value; null gives the type's default.
using System;
using System.Globalization;
using MvvmCross.Converters;
using MvvmCross.UI;

namespace MvvmCross.Plugin.Visibility
{
    public abstract class MvxBaseVisibilityValueConverter<T> : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value == null || value is T
                ? Convert(value == null ? default : (T)value, parameter, culture)
                : MvxBindingConstant.UnsetValue;

        /// <summary>A converter that does not override this leaves the view visible.</summary>
        protected virtual MvxVisibility Convert(T value, object parameter, CultureInfo culture) => MvxVisibility.Visible;
    }
}
