/*
 * Maps a record's synchronization state to a state icon: not synchronized, synchronized here, or
 * synchronized to the current company.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Droid.Converters
{
    public class SyncableRecordSynchronizationStatusIconValueConverter : MvxValueConverter<EntitySynchronizationInfoTypeEnum, int>
    {
        protected override int Convert(EntitySynchronizationInfoTypeEnum value, Type targetType, object isGridIcon, CultureInfo culture)
        {
            if (value == EntitySynchronizationInfoTypeEnum.NotSynchronized)
                return Resource.Drawable.state_not_synchronized;

            if (value == EntitySynchronizationInfoTypeEnum.SynchronizedHere)
                return Resource.Drawable.state_computer;

            if (value == EntitySynchronizationInfoTypeEnum.SynchronizedToCurrentCompany)
                return Resource.Drawable.state_computer_cloud;

            // Any other state value is shown with the not-synchronized icon.
            return Resource.Drawable.state_not_synchronized;
        }
    }
}
