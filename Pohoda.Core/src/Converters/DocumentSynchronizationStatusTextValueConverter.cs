/*
 * Maps a document's sync status to one of three localized texts about its state on the API.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Converters
{
    public class DocumentSynchronizationStatusTextValueConverter : MvxValueConverter<ItemSyncStatus, string>
    {
        protected override string Convert(ItemSyncStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            // CHANGED is checked first and reported as a sync error.
            if (value == ItemSyncStatus.CHANGED)
            {
                return SharedStrings.SyncErrorOnApi;
            }
            if (value.In(ItemSyncStatus.OK, ItemSyncStatus.DELETED))
            {
                return SharedStrings.AlrightSynchronizedToApi;
            }
            // Every remaining status falls through to "not yet synchronized".
            return SharedStrings.NotYetSynchronizedToApi;
        }
    }
}
