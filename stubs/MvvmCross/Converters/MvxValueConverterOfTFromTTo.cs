// Stands in for MvvmCross: base of typed value converters. The untyped calls cast the value (null
// gives the type's default, a value of another type gives no value) and hand it to the typed
// overrides; a direction that is not overridden throws.
using System;
using System.Globalization;

namespace MvvmCross.Converters
{
    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value == null || value is TFrom
                ? Convert(value == null ? default : (TFrom)value, targetType, parameter, culture)
                : MvxBindingConstant.UnsetValue;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => value == null || value is TTo
                ? ConvertBack(value == null ? default : (TTo)value, targetType, parameter, culture)
                : MvxBindingConstant.UnsetValue;

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException(GetType().Name + " does not convert");

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException(GetType().Name + " does not convert back");
    }
}
