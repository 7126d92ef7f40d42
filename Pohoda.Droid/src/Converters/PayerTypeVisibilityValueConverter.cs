/*
 * Shows the view only for natural persons; every other payer type gives Gone, which also frees the
 * view's layout space.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Droid.Converters
{
    public class PayerTypeVisibilityValueConverter : MvxValueConverter<PayerTypeEnum, ViewStates>
    {
        protected override ViewStates Convert(PayerTypeEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == PayerTypeEnum.NaturalPerson ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
