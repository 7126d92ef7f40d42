/*
 * Shows the list of storages as a list screen whose items navigate with a
 * NavigationParentItemDetail parameter.
 */
using Android.App;
using Android.Content.PM;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Warehouse;

namespace Pohoda.Droid.Views
{
    /// <summary>
    /// Multiple launch mode lets several instances stack, and MainActivity is declared as the
    /// parent for up navigation.
    /// </summary>
    [Activity(Theme = "@style/PohodaTheme.Base", ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize, LaunchMode = LaunchMode.Multiple, ParentActivity = typeof(MainActivity))]
    public class WarehouseListActivity : ListActivityBase<Storage, WarehouseListViewModel, NavigationParentItemDetail>
    {
        /// <summary>
        /// The content comes from the generic fragment layout.
        /// </summary>
        protected override int GetContentView()
        {
            return Resource.Layout.activity_fragment;
        }
    }
}
