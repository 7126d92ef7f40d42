/*
 * Picks a status icon for an issue slip status combo item by comparing it, in order, with the
 * type's predefined Unfinished, Finished and PartiallyFinished items.
 */
using Pohoda.Core.DataModels.GeneralListItems;
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class IssueSlipStatusComboItemIconValueConverter : MvxValueConverter<IssueSlipStatusComboItem, int>
    {
        protected override int Convert(IssueSlipStatusComboItem value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == IssueSlipStatusComboItem.Unfinished)
            {
                return Resource.Drawable.material_icon_status_open_icon;
            }
            if (value == IssueSlipStatusComboItem.Finished)
            {
                return Resource.Drawable.material_icon_status_completed;
            }
            if (value == IssueSlipStatusComboItem.PartiallyFinished)
            {
                return Resource.Drawable.material_icon_status_partially_completed;
            }
            // An item that compares equal to none of the three predefined items gets the same open
            // icon as Unfinished.
            return Resource.Drawable.material_icon_status_open_icon;
        }
    }
}
