/*
 * Picks a sync status icon from an item's status flags, with a plain form for grids and a gray
 * form everywhere else.
 */
using Pohoda.Core.DataModels.Enums;
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class DocumentSynchronizationStatusIconValueConverter : MvxValueConverter<ItemSyncStatus, int>
    {
        protected override int Convert(ItemSyncStatus value, Type targetType, object isGridIcon, CultureInfo culture)
        {
            // The grid variant is used only when the parameter is a boxed true; null, false or any
            // non-bool value gives the gray icons.
            if (isGridIcon is bool && (bool)isGridIcon)
            {
                // The status counts as failed only when every bit of the error flag is set in
                // value; all other bits are ignored.
                if ((ItemSyncStatusFlags.SyncStatusErrorFlag & value) == ItemSyncStatusFlags.SyncStatusErrorFlag)
                {
                    return Resource.Drawable.material_icon_failed_sync;
                }
                return Resource.Drawable.material_icon_successful_sync;
            }
            //else
            if ((ItemSyncStatusFlags.SyncStatusErrorFlag & value) == ItemSyncStatusFlags.SyncStatusErrorFlag)
            {
                return Resource.Drawable.material_icon_failed_sync_gray;
            }

            return Resource.Drawable.material_icon_successful_sync_gray;
        }
    }
}
