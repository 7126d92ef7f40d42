/*
 * Maps an issued offer status combo item to a status icon by testing it against the type's
 * predefined items in turn. The first item that compares equal decides the icon.
 */
using Pohoda.Core.DataModels.GeneralListItems;
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class IssuedOfferStatusComboItemIconValueConverter : MvxValueConverter<IssuedOfferStatusComboItem, int>
    {
        protected override int Convert(IssuedOfferStatusComboItem value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == IssuedOfferStatusComboItem.Unfinished)
            {
                return Resource.Drawable.material_icon_status_open_icon;
            }
            // An unfinished offer past its end date gets its own icon instead of the open one.
            if (value == IssuedOfferStatusComboItem.UnfinishedAfterEndDate)
            {
                return Resource.Drawable.material_icon_status_not_agreed;
            }
            if (value == IssuedOfferStatusComboItem.PartiallyFinished)
            {
                return Resource.Drawable.material_icon_status_partially_completed;
            }
            if (value == IssuedOfferStatusComboItem.Finished)
            {
                return Resource.Drawable.material_icon_status_completed;
            }
            // Uses the same permanent document drawable as PermanentOrder in
            // OrderStatusComboItemIconValueConverter.
            if (value == IssuedOfferStatusComboItem.PermanentDocument)
            {
                return Resource.Drawable.material_icon_status_permanent_document;
            }
            if (value == IssuedOfferStatusComboItem.Rejected)
            {
                return Resource.Drawable.material_icon_status_rejected;
            }
            if (value == IssuedOfferStatusComboItem.SentForApproval)
            {
                return Resource.Drawable.material_icon_status_sent_for_approval;
            }
            // An item equal to none of the seven predefined items gets the open icon, the same as
            // Unfinished.
            return Resource.Drawable.material_icon_status_open_icon;
        }
    }
}
