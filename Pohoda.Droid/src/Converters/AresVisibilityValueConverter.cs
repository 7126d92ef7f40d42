/*
 * Shows the view only while the business partner is in edit mode and IsAresBusy is false; for
 * example, editing while busy gives Gone.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;
using Pohoda.Core.ViewModels.BusinessPartners;

namespace Pohoda.Droid.Converters
{
    public class AresVisibilityValueConverter : MvxValueConverter<BusinessPartnerViewModel, ViewStates>
    {
        protected override ViewStates Convert(BusinessPartnerViewModel value, Type targetType, object parameter, CultureInfo culture)
        {
            return !value.IsInEditMode || value.IsAresBusy ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
