using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// Shows the sync mark of a record that has changes not yet on the server; a record in step
    /// with the server (OK or NONE) hides it.
    /// </summary>
    public class SyncStatusVisibilityValueConverter : MvxBaseVisibilityValueConverter<ItemSyncStatus>
    {
        protected override MvxVisibility Convert(ItemSyncStatus value, object parameter, CultureInfo culture)
        {
            return value == ItemSyncStatus.NONE || value == ItemSyncStatus.OK ? MvxVisibility.Collapsed : MvxVisibility.Visible;
        }
    }
}
