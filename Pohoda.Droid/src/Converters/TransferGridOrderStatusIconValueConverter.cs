/*
 * Chooses an order status icon and takes the parameter as the order's end date; an order in Edit
 * whose end day is before today shows the red open icon.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Droid.Converters
{
    public class TransferGridOrderStatusIconValueConverter : MvxValueConverter<OrderStatusEnum, int>
    {
        protected override int Convert(OrderStatusEnum value, Type targetType, object dateTo, CultureInfo culture)
        {
            // Today comes from the device clock here; a parameter that is not a DateTime, null
            // included, counts as not past.
            var isInPast = dateTo is DateTime && ((DateTime)dateTo).Date < DateTime.Now.Date;

            if (value == OrderStatusEnum.Edit && isInPast)
                return Resource.Drawable.state_open_red;

            if (value == OrderStatusEnum.Edit)
                return Resource.Drawable.state_open;

            if (value == OrderStatusEnum.Processing)
                return Resource.Drawable.state_package;

            if (value == OrderStatusEnum.Success)
                return Resource.Drawable.state_send;

            if (value == OrderStatusEnum.Canceled)
                return Resource.Drawable.state_canceled;

            // Statuses not listed above fall back to the plain open icon.
            return Resource.Drawable.state_open;
        }
    }
}
