/*
 * Activity for editing one received order item, with all behaviour inherited from
 * DocumentItemActivity closed over the received order document, item, item view model and factory
 * types.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Pohoda.Core.DataFactory;
using Data = Pohoda.Core.DataModels;

namespace Pohoda.Droid.Views.Documents
{
    [Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = LaunchMode.Multiple,
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity), WindowSoftInputMode = SoftInput.AdjustResize)]
    public class ReceivedOrderItemActivity : DocumentItemActivity<Data.Documents.ReceivedOrder,
        Core.DataModels.DocumentItems.ReceivedOrderItem, Core.ViewModels.Documents.ReceivedOrders.ReceivedOrderItemViewModel, ReceivedOrderFactory>
    {
    }
}
