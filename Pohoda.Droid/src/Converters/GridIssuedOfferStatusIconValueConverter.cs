/*
 * Chooses a status icon drawable for an issued offer and takes the converter parameter as the
 * offer's end date.
 */
using System;
using System.Globalization;
using MvvmCross;
using MvvmCross.Converters;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Services;

namespace Pohoda.Droid.Converters
{
    public class GridIssuedOfferStatusIconValueConverter : MvxValueConverter<OfferStatusEnum, int>
    {
        protected override int Convert(OfferStatusEnum value, Type targetType, object dateTo, CultureInfo culture)
        {
            // Counts as past only when the parameter is a DateTime whose day is before today's day
            // from IDateTimeService; any other parameter, null included, counts as not past.
            var isInPast = dateTo is DateTime && ((DateTime)dateTo).Date < Mvx.IoCProvider.Resolve<IDateTimeService>().Now.Date;

            // An offer still in Edit whose end day has passed gets the red open icon; this test
            // must come before the plain Edit case.
            if (value == OfferStatusEnum.Edit && isInPast)
                return Resource.Drawable.state_open_red;

            if (value == OfferStatusEnum.Edit)
                return Resource.Drawable.state_open;

            if (value == OfferStatusEnum.Processing)
                return Resource.Drawable.state_package;

            if (value == OfferStatusEnum.Success)
                return Resource.Drawable.state_send;

            if (value == OfferStatusEnum.Refused)
                return Resource.Drawable.state_canceled;

            if (value == OfferStatusEnum.Completed)
                return Resource.Drawable.state_processed;

            if (value == OfferStatusEnum.AcceptedByCustomer)
                return Resource.Drawable.state_green_checkmark;

            // Any status not listed above falls back to the plain open icon.
            return Resource.Drawable.state_open;
        }
    }
}
