/*
 * Maps an order status combo item to a status icon by testing it against the type's predefined
 * items in order.
 */
using Pohoda.Core.DataModels.GeneralListItems;
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class OrderStatusComboItemIconValueConverter : MvxValueConverter<OrderStatusComboItem, int>
    {
        protected override int Convert(OrderStatusComboItem value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == OrderStatusComboItem.Unfinished)
            {
                return Resource.Drawable.material_icon_status_open_icon;
            }
            // An unfinished order past its end date gets its own icon instead of the open one.
            if (value == OrderStatusComboItem.UnfinishedAfterEndDate)
            {
                return Resource.Drawable.material_icon_status_not_agreed;
            }
            if (value == OrderStatusComboItem.PartiallyFinished)
            {
                return Resource.Drawable.material_icon_status_partially_completed;
            }
            if (value == OrderStatusComboItem.Finished)
            {
                return Resource.Drawable.material_icon_status_completed;
            }
            // Permanent orders share the permanent document drawable used for issued offers.
            if (value == OrderStatusComboItem.PermanentOrder)
            {
                return Resource.Drawable.material_icon_status_permanent_document;
            }
            // An item equal to none of the five predefined items gets the open icon, the same as
            // Unfinished.
            return Resource.Drawable.material_icon_status_open_icon;
        }
    }
}
